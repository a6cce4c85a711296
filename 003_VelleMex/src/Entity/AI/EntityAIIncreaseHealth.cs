namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Раз в 40 тактов прибавляет единицу здоровья
    /// </summary>
    public class EntityAIIncreaseHealth : EntityAIBase
    {
        public EntityAIIncreaseHealth(EntityLiving entity) => this.entity = entity;

        public override bool ShouldExecute() => entity.EntityAge % 40 == 0;

        public override bool ContinueExecuting() => false;

        public override void StartExecuting() => entity.HealthAdd(1f);
    }
}
