/*
 * Regeneration task that starts on every fortieth tick of the entity's age. It adds one health
 * once and stops at the next check.
 */
namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Adds one health every 40 ticks
    /// </summary>
    public class EntityAIIncreaseHealth : EntityAIBase
    {
        public EntityAIIncreaseHealth(EntityLiving entity) => this.entity = entity;

        public override bool ShouldExecute() => entity.EntityAge % 40 == 0;

        public override bool ContinueExecuting() => false;

        public override void StartExecuting() => entity.HealthAdd(1f);
    }
}
