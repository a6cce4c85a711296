namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Переключает сущность между спокойствием и агрессией
    /// </summary>
    public abstract class EntityAIAggressived : EntityAIBase
    {
        protected readonly float probability;
        /// <summary>
        /// Есть цель атаки
        /// </summary>
        protected bool attack;
        protected bool aggressive;

        protected EntityAIAggressived(EntityLiving entity, float probability)
        {
            this.entity = entity;
            this.probability = probability;
        }

        public override void StartExecuting()
        {
            if (aggressive)
            {
                entity.Aggressived();
            }
            else
            {
                entity.Calm();
            }
        }
    }
}
