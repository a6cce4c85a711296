/*
 * Buoyancy task. While the entity's block is water it adds 0.04 upward motion each tick, which
 * outweighs the 0.02 water gravity in EntityBase.Update, so the entity rises.
 */
namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Keeps afloat
    /// </summary>
    public class EntityAISwimming : EntityAIBase
    {
        public EntityAISwimming(EntityLiving entity)
        {
            this.entity = entity;
            SetMutexBits(4);
        }

        public override bool ShouldExecute() => entity.IsInWater();

        public override void UpdateTask() => entity.Motion.y += .04f;
    }
}
