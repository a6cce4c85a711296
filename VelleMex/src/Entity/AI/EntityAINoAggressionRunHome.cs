namespace VelleMex.Entity.AI
{
    /// <summary>
    /// A calm entity farther than distance from home runs home with the probability
    /// </summary>
    public class EntityAINoAggressionRunHome : EntityAIFollowHome
    {
        public EntityAINoAggressionRunHome(EntityLiving entity, float probability, float speed, float distance)
            : base(entity, probability, speed, distance) { }

        public override bool ShouldExecute() => !entity.Aggressive() && base.ShouldExecute();
    }
}
