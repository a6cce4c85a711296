/*
 * Entity with an inventory. Incoming damage is reduced by armour and then by magic calculations,
 * and items can be thrown from the entity's centre. On the server, each Update compares the held
 * item and clothing with what was last sent, and sends an Equipment message to nearby players for
 * each slot that changed.
 */
using System;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Inventory;
using VelleMex.Item;
using VelleMex.World;

namespace VelleMex.Entity
{
    public abstract class EntityInventory : EntityLiving
    {
        public IInventory Inventory { get; protected set; }
        /// <summary>
        /// Held item and clothing as last sent to players
        /// </summary>
        protected ItemStack[] previousEquipment = new ItemStack[9];

        protected EntityInventory(WorldBase world) : base(world) { }

        protected override float ApplyArmor(EnumDamageSource source, EnumBodyDamage enumBody, float amount)
        {
            // Armour applies first, and its result is what the magic step reduces.
            return Inventory.ApplyMagicDamageCalculations(source, enumBody, Inventory.ApplyArmorCalculations(enumBody, amount));
        }

        /// <summary>
        /// scatter throws a random way, far throws farther
        /// </summary>
        public void DropItem(ItemStack stack, bool scatter, bool far)
        {
            EntityItem entityItem = new EntityItem(World, GetPositionCenter(), stack);
            // Scattered throws pick any direction on a full circle; otherwise the item goes the
            // way the head faces.
            float yaw = scatter ? rand.NextFloat() * glm.pi * 2f : RotationYawHead;
            float force = far ? .5f : .2f;
            // Yaw becomes a horizontal direction with x = sin and z = cos, so yaw 0 throws along
            // +z. The 0.2 upward push is the same either way.
            entityItem.Motion = new vec3((float)Math.Sin(yaw) * force, .2f, (float)Math.Cos(yaw) * force);
            World.SpawnEntityInWorld(entityItem);
        }

        /// <summary>
        /// The entity picked up an item
        /// </summary>
        public virtual void PickUpAnItem(EntityItem entityItem) { }

        public override void Update()
        {
            base.Update();
            // Only the server tracks and sends equipment; on a remote world this is skipped.
            if (!World.IsRemote)
            {
                ItemStack[] stacks = Inventory.GetCurrentItemAndCloth();
                for (int i = 0; i < previousEquipment.Length; i++)
                {
                    if (stacks[i] != previousEquipment[i])
                    {
                        // The new stack is remembered before sending, so each change is sent once.
                        previousEquipment[i] = stacks[i];
                        ((WorldServer)World).SendToPlayersNear(Position, "Equipment " + Id + " " + i + " " + stacks[i]);
                    }
                }
            }
        }
    }
}
