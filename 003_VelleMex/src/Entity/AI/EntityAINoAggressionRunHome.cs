namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Спокойная сущность, ушедшая от дома дальше distance, с вероятностью бежит домой
    /// </summary>
    public class EntityAINoAggressionRunHome : EntityAIBase
    {
        private readonly float probability;
        private readonly float speed;
        private readonly float distance;

        public EntityAINoAggressionRunHome(EntityLiving entity, float probability, float speed, float distance)
        {
            this.entity = entity;
            this.probability = probability;
            this.speed = speed;
            this.distance = distance;
            SetMutexBits(1);
        }

        public override bool ShouldExecute()
        {
            return !entity.Aggressive() && entity.HasPosHome() && entity.World.Rnd.NextFloat() < probability
                && entity.GetDistance(entity.GetPosHome()) > distance;
        }

        public override void StartExecuting()
        {
            var home = entity.GetPosHome().ToVec3Center();
            entity.GetNavigator().TryMoveToXYZ(home.x, home.y, home.z, speed, false);
        }

        public override bool ContinueExecuting() => !entity.GetNavigator().NoPath();
    }
}
