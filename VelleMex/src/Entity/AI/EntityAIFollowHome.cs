/*
 * Task that sends an entity back to its home. It runs when the entity has a home, passes the
 * chance roll and is farther than distance from the home's centre (8 by default). It then paths to
 * the home and runs until navigation has no path.
 */
namespace VelleMex.Entity.AI
{
    /// <summary>
    /// With the probability walks home when farther than distance
    /// </summary>
    public class EntityAIFollowHome : EntityAIBase
    {
        private readonly float probability;
        private readonly float speed;
        private readonly float distance;

        public EntityAIFollowHome(EntityLiving entity, float probability, float speed, float distance = 8f)
        {
            this.entity = entity;
            this.probability = probability;
            this.speed = speed;
            this.distance = distance;
            SetMutexBits(1);
        }

        public override bool ShouldExecute()
        {
            // The conditions are ordered so that an entity without a home skips the random draw
            // and the home lookup.
            return entity.HasPosHome() && entity.World.Rnd.NextFloat() < probability && entity.GetDistance(entity.GetPosHome()) > distance;
        }

        public override void StartExecuting()
        {
            var home = entity.GetPosHome().ToVec3Center();
            // The result of the path attempt is not checked here; ContinueExecuting decides
            // through NoPath.
            entity.GetNavigator().TryMoveToXYZ(home.x, home.y, home.z, speed, false);
        }

        public override bool ContinueExecuting() => !entity.GetNavigator().NoPath();
    }
}
