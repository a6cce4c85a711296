/*
 * Watch task. With the given chance it picks the nearest visible player within distance and turns
 * the head toward that player's eyes for up to 40 ticks. It ends early if the player dies.
 */
using VelleMex.World.Chunk;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// With the probability watches the nearest player within distance for 40 ticks
    /// </summary>
    public class EntityAIWatchClosest : EntityAIBase
    {
        private readonly float distance;
        private readonly float probability;
        private EntityBase target;
        private int ticks;

        public EntityAIWatchClosest(EntityLiving entity, float distance, float probability)
        {
            this.entity = entity;
            this.distance = distance;
            this.probability = probability;
            SetMutexBits(2);
        }

        public override bool ShouldExecute()
        {
            if (entity.World.Rnd.NextFloat() >= probability)
            {
                return false;
            }
            target = entity.World.FindNearestEntityByDistance(ChunkBase.EnumEntityClassAABB.EntityPlayer, distance, entity, true);
            // Reset on every attempt that passes the roll; it only matters when a target is found.
            ticks = 40;
            return target != null;
        }

        public override bool ContinueExecuting() => ticks > 0 && !target.IsDead;

        public override void UpdateTask()
        {
            // Counts down once per update, and ContinueExecuting ends the task when it reaches
            // zero.
            ticks--;
            entity.GetLookHelper().SetLookPositionWithEntity(target, 10f, 10f, 0f);
        }
    }
}
