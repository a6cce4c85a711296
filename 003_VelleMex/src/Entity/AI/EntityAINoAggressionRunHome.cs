namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Спокойная сущность, ушедшая от дома дальше distance, с вероятностью бежит домой
    /// </summary>
    public class EntityAINoAggressionRunHome : EntityAIFollowHome
    {
        public EntityAINoAggressionRunHome(EntityLiving entity, float probability, float speed, float distance)
            : base(entity, probability, speed, distance) { }

        public override bool ShouldExecute() => !entity.Aggressive() && base.ShouldExecute();
    }
}
