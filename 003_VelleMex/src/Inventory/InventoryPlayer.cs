using VelleMex.Entity.List;
using VelleMex.Item;

namespace VelleMex.Inventory
{
    /// <summary>
    /// Инвентарь игрока
    /// </summary>
    public class InventoryPlayer : InventoryHuman
    {
        public InventoryPlayer(EntityPlayer player) : base(player) { }

        /// <summary>
        /// Нет предмета в руке
        /// </summary>
        public bool IsItemNull() => GetCurrentItem() == null;

        /// <summary>
        /// Есть ли предмет в основном инвентаре, spend - забрать один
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
        /// Отправить игроку предмет в руке
        /// </summary>
        public void SendSetSlotPlayer()
        {
            ((EntityPlayerServer)Human).SendPacket("SetSlot 0 " + GetCurrentItem());
        }
    }
}
