using VelleMex.Entity.List;
using VelleMex.Item;

namespace VelleMex.Inventory
{
    public class InventoryPlayer : InventoryHuman
    {
        public InventoryPlayer(EntityPlayer player) : base(player) { }

        /// <summary>
        /// No item held
        /// </summary>
        public bool IsItemNull() => GetCurrentItem() == null;

        /// <summary>
        /// Whether the main inventory holds the item; spend removes one
        /// </summary>
        public bool SpendItemToInventory(ItemBase item, bool spend)
        {
            for (int i = 0; i < COUNT_CURRENT; i++)
            {
                ItemStack stack = GetStackInSlot(i);
                if (stack != null && stack.Item == item)
                {
                    if (spend)
                    {
                        SetInventorySlotContents(i, --stack.Amount > 0 ? stack : null);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the held slot to the player
        /// </summary>
        public void SendSetSlotPlayer()
        {
            ((EntityPlayerServer)Human).SendPacket("SetSlot 0 " + GetCurrentItem());
        }
    }
}
