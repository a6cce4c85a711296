/*
 * A player: a living entity with an inventory, experience, a switch to ignore damage, and timed
 * item use. The InventoryPlayer created here is also assigned to the inherited Inventory, so both
 * names reach the same slots. SetItemInUse starts a countdown that Update advances after the base
 * update. Switching the held item cancels the use, and reaching zero calls the item's
 * OnItemUseFinish.
 */
using VelleMex.Inventory;
using VelleMex.Item;
using VelleMex.World;

namespace VelleMex.Entity.List
{
    public abstract class EntityPlayer : EntityInventory
    {
        public InventoryPlayer InventPlayer { get; }
        /// <summary>
        /// Takes no damage
        /// </summary>
        public bool DisableDamage { get; set; }
        public int Experience { get; set; }
        private ItemStack itemInUse;
        private int itemInUseCount;

        protected EntityPlayer(WorldBase world) : base(world)
        {
            type = EnumEntities.Player;
            InventPlayer = new InventoryPlayer(this);
            Inventory = InventPlayer;
        }

        /// <summary>
        /// Uses the held item for ticks ticks
        /// </summary>
        public void SetItemInUse(ItemStack stack, int ticks)
        {
            itemInUse = stack;
            itemInUseCount = ticks;
        }

        public override void Update()
        {
            base.Update();
            if (itemInUse != null)
            {
                // Compared by reference, so any other stack object in hand, even an equal copy,
                // cancels the use.
                if (itemInUse != Inventory.GetCurrentItem())
                {
                    itemInUse = null;
                }
                else if (--itemInUseCount <= 0)
                {
                    // With ticks 1 the use finishes on the next Update; with 32, on the 32nd.
                    // itemInUse is cleared before OnItemUseFinish, so a new use started inside
                    // that call is kept.
                    ItemStack stack = itemInUse;
                    itemInUse = null;
                    stack.Item.OnItemUseFinish(stack, World, this);
                }
            }
        }

        /// <summary>
        /// AttackEntityFrom consults this only when there is an attacker, so DisableDamage blocks
        /// only damage that comes with an attacker.
        /// </summary>
        protected override bool AttackCheck(EntityLiving entityAttacks) => !DisableDamage;
    }
}
