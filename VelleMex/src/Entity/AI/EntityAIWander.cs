/*
 * Random walk task. About once in 120 checks it paths to a point up to 10 blocks away on each
 * horizontal axis, at the same height, and runs until the path ends.
 */
namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Now and then walks to a random point within 10 blocks
    /// </summary>
    public class EntityAIWander : EntityAIBase
    {
        public EntityAIWander(EntityLiving entity)
        {
            this.entity = entity;
            SetMutexBits(1);
        }

        public override bool ShouldExecute()
        {
            var rnd = entity.World.Rnd;
            // rnd.Next(21) - 10 gives an offset from -10 to 10.
            return rnd.Next(120) == 0 && entity.GetNavigator().TryMoveToXYZ(entity.Position.x + rnd.Next(21) - 10,
                entity.Position.y, entity.Position.z + rnd.Next(21) - 10, 1f, false);
        }

        public override bool ContinueExecuting() => !entity.GetNavigator().NoPath();
    }
}
