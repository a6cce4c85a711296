/*
 * Melee task for an entity with an inventory. While its attack target is within the given
 * distance, the entity turns toward the target and keeps pathing to it. It strikes with the held
 * item's damage once the cooldown is over and the target is closer than 2.5 blocks.
 */
using VelleMex.Inventory;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Target nearer than distance: walks up and hits with the held item every attackInterval ticks
    /// </summary>
    public class EntityAIAttackOnCollide : EntityAIBase
    {
        /// <summary>
        /// The same object as entity, kept with this type to reach the inventory for damage.
        /// </summary>
        private readonly EntityInventory entityInventory;
        private readonly float distance;
        private readonly int attackInterval;
        /// <summary>
        /// Ticks left before the next hit. It starts at zero, so the first hit in reach comes at
        /// once.
        /// </summary>
        private int attackTick;

        public EntityAIAttackOnCollide(EntityInventory entity, float distance, int attackInterval)
        {
            this.entity = entityInventory = entity;
            this.distance = distance;
            this.attackInterval = attackInterval;
            // Bits 3 overlap both the tasks using bit 1 and those using bit 2, so this task
            // displaces both kinds.
            SetMutexBits(3);
        }

        public override bool ShouldExecute()
        {
            EntityLiving target = entity.GetAttackTarget();
            return target != null && entity.GetDistanceToEntity(target) < distance;
        }

        public override void UpdateTask()
        {
            EntityLiving target = entity.GetAttackTarget();
            entity.GetLookHelper().SetLookPositionWithEntity(target, 30f, 30f, 0f);
            entity.GetNavigator().TryMoveToXYZ(target.Position.x, target.Position.y, target.Position.z, 1.5f, true);
            // The cooldown counts down every tick even out of reach, so a hit can land on the
            // first tick in reach after the interval.
            if (--attackTick <= 0 && entity.GetDistanceToEntity(target) < 2.5f)
            {
                attackTick = attackInterval;
                entity.SwingItem();
                target.AttackEntityFrom(EnumDamageSource.Attack, entityInventory.Inventory.GetDamageToAttack(1f), entity, EnumBodyDamage.Body);
            }
        }
    }
}
