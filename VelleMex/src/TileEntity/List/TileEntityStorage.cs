/*
 * A fixed store of eight item slots, numbered 0 to 7; null means empty, and any other index
 * throws.
 */
using VelleMex.Item;

namespace VelleMex.TileEntity.List
{
    /// <summary>
    /// A box of 8 slots
    /// </summary>
    public class TileEntityStorage
    {
        private readonly ItemStack[] items = new ItemStack[8];

        public ItemStack GetStackInSlot(int slot) => items[slot];

        public void SetStackInSlot(int slot, ItemStack stack) => items[slot] = stack;
    }
}
