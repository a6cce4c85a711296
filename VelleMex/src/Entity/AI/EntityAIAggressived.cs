namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Switches the entity between calm and aggression
    /// </summary>
    public abstract class EntityAIAggressived : EntityAIBase
    {
        protected readonly float probability;
        /// <summary>
        /// There is a target to attack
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
