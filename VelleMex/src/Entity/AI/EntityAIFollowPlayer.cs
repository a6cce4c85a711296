/*
 * Follow task for any entity class, not only players. It picks the nearest entity of classAABB
 * within distanceMax, optionally requiring it to be visible. It repaths to the target's current
 * position every tick until the target is dead or within distanceMin, then clears the path.
 */
using VelleMex.World.Chunk;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Follows the nearest entity of the class within distanceMax while it is farther than distanceMin
    /// </summary>
    public class EntityAIFollowPlayer : EntityAIBase
    {
        private readonly float speed;
        private readonly bool isVisible;
        private readonly int distanceMin;
        private readonly float distanceMax;
        private readonly ChunkBase.EnumEntityClassAABB classAABB;
        /// <summary>
        /// Chosen in ShouldExecute and kept while running. ContinueExecuting reads it without a
        /// null check, which holds because the task only starts with a target.
        /// </summary>
        private EntityBase target;

        public EntityAIFollowPlayer(EntityLiving entity, float speed, bool isVisible, int distanceMin, float distanceMax, ChunkBase.EnumEntityClassAABB classAABB)
        {
            this.entity = entity;
            this.speed = speed;
            this.isVisible = isVisible;
            this.distanceMin = distanceMin;
            this.distanceMax = distanceMax;
            this.classAABB = classAABB;
            SetMutexBits(1);
        }

        public override bool ShouldExecute()
        {
            target = entity.World.FindNearestEntityByDistance(classAABB, distanceMax, entity, isVisible);
            return target != null && entity.GetDistanceToEntity(target) > distanceMin;
        }

        /// <summary>
        /// There is no distanceMax test here, so the chase continues however far the target gets.
        /// </summary>
        public override bool ContinueExecuting() => !target.IsDead && entity.GetDistanceToEntity(target) > distanceMin;

        public override void UpdateTask()
        {
            // Repathing every tick follows a moving target.
            entity.GetNavigator().TryMoveToXYZ(target.Position.x, target.Position.y, target.Position.z, speed, true);
        }

        public override void ResetTask() => entity.GetNavigator().ClearPathEntity();
    }
}
