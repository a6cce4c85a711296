/*
 * Contract for an entity's equipment: the held item, clothing slots and general slots, the armour
 * and damage adjustments applied to hits and attacks, dropping equipment, and NBT saving and
 * loading.
 */
using VelleMex.Item;
using VelleMex.NBT;

namespace VelleMex.Inventory
{
    public interface IInventory
    {
        ItemStack GetCurrentItem();
        void SetCurrentItem(ItemStack stack);
        ItemStack GetClothInventory(int slot);
        void SetClothInventory(int slot, ItemStack stack);
        ItemStack GetStackInSlot(int slotIn);
        void SetInventorySlotContents(int slotIn, ItemStack stack);
        ItemStack[] GetCurrentItemAndCloth();
        float ApplyArmorCalculations(EnumBodyDamage enumBody, float amount);
        float ApplyMagicDamageCalculations(EnumDamageSource source, EnumBodyDamage enumBody, float amount);
        float GetDamageToAttack(float damage);
        void DropEquipment(int index);
        void WriteToNBT(TagCompound nbt);
        void ReadFromNBT(TagCompound nbt);
    }
}
