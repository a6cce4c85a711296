/*
 * Keeps a human entity's items in two fixed arrays: eight general slots, where slot 0 is the held
 * item, and eight clothing slots. Both arrays are reachable directly and through one flat
 * numbering, where 0–7 are general slots and 8–15 are clothing. Writes to the held slot through
 * SetCurrentItem, SetCurrentItemAndCloth or flat slot 0 raise CurrentItemChanged, while clothing
 * writes and Clear raise nothing. Saving writes the 16-entry flat array, and loading clears the
 * inventory and then restores each saved pair by its flat slot key, so both sides rely on the same
 * numbering.
 */
using System;
using VelleMex.Entity;
using VelleMex.Item;
using VelleMex.Item.List;
using VelleMex.NBT;
using VelleMex.Util;

namespace VelleMex.Inventory
{
    /// <summary>
    /// Инвентарь сущности Человек
    /// </summary>
    public class InventoryHuman : IInventory
    {
        public const int COUNT_CLOTH = 8;
        public const int COUNT_CURRENT = 8;

        /// <summary>
        /// Set once in the constructor; GetDamageToAttack reads its water and ground state and
        /// DropEquipment drops items through it.
        /// </summary>
        public EntityInventory Human { get; private set; }
        /// <summary>
        /// Содержимое основного инвентаря, ячейка 0 - предмет в руке
        /// </summary>
        private readonly ItemStack[] mainInventory = new ItemStack[COUNT_CURRENT];
        /// <summary>
        /// Инвентарь одежды
        /// </summary>
        private readonly ItemStack[] clothInventory = new ItemStack[COUNT_CLOTH];

        public InventoryHuman(EntityInventory entityHuman)
        {
            this.Human = entityHuman;
        }

        /// <summary>
        /// Возвращает подсвечиваемый в данный момент стек предметов в хотбаре
        /// </summary>
        public ItemStack GetCurrentItem()
        {
            return this.mainInventory[0];
        }
        /// <summary>
        /// Устанавливает подсвечиваемый в данный момент стек предметов в хотбаре
        /// </summary>
        public void SetCurrentItem(ItemStack stack)
        {
            mainInventory[0] = stack;
            OnCurrentItemChanged();
        }

        /// <summary>
        /// Возвращает одежду, которая находится слоте id в инвентаре игрока
        /// </summary>
        public ItemStack GetClothInventory(int slot)
        {
            return this.clothInventory[slot];
        }
        /// <summary>
        /// Устанавливает одежду, которая находится слоте id в инвентаре игрока
        /// </summary>
        public void SetClothInventory(int slot, ItemStack stack)
        {
            this.clothInventory[slot] = stack;
        }
        /// <summary>
        /// Возвращает стек в данном слоте.
        /// </summary>
        public ItemStack GetStackInSlot(int slotIn)
        {
            // Flat slots below 8 are general slots; any higher value reads clothing slot slotIn -
            // 8, e.g. flat 10 reads clothing slot 2.
            if(slotIn < COUNT_CURRENT)
            {
                return this.mainInventory[slotIn];
            }
            else
            {
                return this.clothInventory[slotIn - COUNT_CURRENT];
            }
        }
        /// <summary>
        /// Установить стек предметов в данном слоте.
        /// </summary>
        public void SetInventorySlotContents(int slotIn, ItemStack stack)
        {
            if (slotIn < COUNT_CURRENT)
            {
                this.mainInventory[slotIn] = stack;
                // Only a write to slot 0, the held item, fires CurrentItemChanged.
                if(slotIn == 0)
                {
                    OnCurrentItemChanged();
                }
            }
            else if (slotIn < COUNT_CURRENT + COUNT_CLOTH)//Запись одежды в инвентарь
            {
                // Flat slots 16 and above match neither branch and change nothing.
                this.clothInventory[slotIn - COUNT_CURRENT] = stack;
            }
        }

        /// <summary>
        /// Если id >= 0, то одетый предмет с id = id
        /// Если id = -1, то id не назначен
        /// Если id = -2, то полный доспех
        /// </summary>
        public float ApplyArmorCalculations(EnumBodyDamage enumBody, float amount)
        {
            // Maps the body part to one clothing slot, to -1 for no slot, or to -2 for the whole
            // clothing set.
            int id = InventoryStatic.GetIdArmorFromCloth(enumBody);

            if (id == -1)
            {
                return amount;
            }
            else
            {
                float degree = 0;

                if (id == -2)
                {
                    // For -2 the Armor of each ItemUniCloth across all eight clothing slots is
                    // summed and divided by 4, e.g. 10, 10 and 20 give degree 10; empty slots and
                    // other items add nothing.
                    id = 0;
                    for (; id < COUNT_CLOTH; id++)
                    {
                        ItemStack itemDress = this.clothInventory[id];
                        if (itemDress != null)
                        {
                            if (itemDress.Item is ItemUniCloth itemUniCloth)
                            {
                                degree += itemUniCloth.Armor;
                            }
                        }
                    }
                    degree = degree / 4;
                }
                else
                {
                    // A single slot counts only when it holds an ItemUniCloth; otherwise degree
                    // stays 0 and the damage passes unchanged.
                    ItemStack itemDress = this.clothInventory[id];
                    if (itemDress != null)
                    {
                        if (itemDress.Item is ItemUniCloth itemUniCloth)
                        {
                            degree += itemUniCloth.Armor;
                        }
                    }
                }

                if (degree > 0.0f)
                {
                    // Degree is a percentage cut applied only to the first degree/5 points of
                    // damage, and anything above passes in full: with degree 20 the cap is 4, so
                    // 10 damage becomes 4·0.8 + 6 = 9.2 and 2 damage becomes 1.6.
                    var minDegree = degree / 5.0f;
                    if (amount > minDegree)
                    {
                        return (minDegree * (100.0f - degree) / 100.0f) + (amount - minDegree);
                    }
                    else
                    {
                        return amount * (100.0f - degree) / 100.0f;
                    }
                }
                else
                {
                    return amount;
                }
            }
        }

        public float ApplyMagicDamageCalculations(EnumDamageSource source, EnumBodyDamage enumBody, float amount)
        {
            // Ignores source and body part and returns the damage without any reduction.
            return amount;
        }


        /// <summary>
        /// Выводит список предметов на выводе лога
        /// </summary>
        public override string ToString()
        {
            // Lists only the eight general slots, numbered from 1, as " - " when empty or as alias
            // and amount otherwise.
            string str = "";
            for (int i = 0; i < COUNT_CURRENT; i++)
            {
                str += i + 1;
                if (this.mainInventory[i] == null)
                {
                    str += " - ";
                }
                else
                {
                    str += " " + this.mainInventory[i].Item.GetAlias() + " =" + this.mainInventory[i].Amount + " ";
                }
            }
            return str;
        }

        /// <summary>
        /// Очищает инвентарь игрока элементов.
        /// </summary>
        public void Clear()
        {
            // Nulls every slot without raising CurrentItemChanged, even when a held item is
            // removed.
            for (int i = 0; i < mainInventory.Length; ++i)
            {
                mainInventory[i] = null;
            }
            for (int j = 0; j < clothInventory.Length; ++j)
            {
                clothInventory[j] = null;
            }
        }

        public ItemStack[] GetCurrentItemAndCloth()
        {
            // Nine entries: index 0 is the held item and 1–8 are clothing slots 0–7, the layout
            // SetCurrentItemAndCloth reads back.
            var stacks = new ItemStack[clothInventory.Length + 1];
            stacks[0] = this.GetCurrentItem();

            for (var i = 0; i < this.clothInventory.Length; ++i)
            {
                stacks[i + 1] = this.clothInventory[i];
            }

            return stacks;
        }
        public void SetCurrentItemAndCloth(ItemStack[] stacks)
        {
            // An empty array changes nothing; otherwise the held item is replaced, which fires
            // CurrentItemChanged.
            if (stacks.Length > 0)
            {
                this.SetCurrentItem(stacks[0]);
                var count = stacks.Length;
                // Entries past index 8 are ignored, and a shorter array leaves the remaining
                // clothing slots untouched.
                if(count > 9)
                {
                    count = 9;
                }
                for (var i = 1; i < count; ++i)
                {
                    this.SetClothInventory(i - 1, stacks[i]);
                }
            }
        }
        public ItemStack[] GetMainAndCloth()
        {
            // Sixteen entries in flat slot order, so ReadFromNBT can pass each index straight to
            // SetInventorySlotContents.
            var stacks = new ItemStack[mainInventory.Length + clothInventory.Length];
            for(var i = 0; i < mainInventory.Length; i++)
            {
                stacks[i] = this.mainInventory[i];
            }
            var count = mainInventory.Length;
            for (var i = 0; i < clothInventory.Length; ++i)
            {
                stacks[i + count] = this.clothInventory[i];
            }
            return stacks;
        }

        public float GetDamageToAttack(float damage)
        {
            var itemstack = this.GetCurrentItem();

            if (itemstack != null)
            {
                damage += itemstack.Item.GetDamageToAttack();
            }

            // The multipliers stack: base 2 plus item 3 gives 5, in water 3.75, and also off the
            // ground 4.125.
            if (Human.IsInWater()) damage *= 0.75f;
            if (!Human.OnGround) damage *= 1.1f;

            return damage;
        }

        /// <summary>
        /// Выбрасывает случайный предмет из инвентаря игрока (одежду или предмет в руке).
        /// </summary>
        public void DropEquipment(Rand rand)
        {
            // The drawn number goes to the index overload, where 8 picks the held item and lower
            // values a clothing slot.
            this.DropEquipment(rand.Next(9));
        }
        /// <summary>
        /// Выбрасывает предмет по индексу: меньше 8 - одежда, иначе предмет в руке.
        /// </summary>
        public void DropEquipment(int index)
        {
            ItemStack itemstack;
            if (index < COUNT_CURRENT)
            {
                itemstack = this.GetClothInventory(index);
            }
            else
            {
                itemstack = GetCurrentItem();
            }
            // An empty slot drops nothing, and this method clears no slot itself.
            if (itemstack != null)
            {
                this.Human.DropItem(itemstack, false, false);
            }
        }
        public void WriteToNBT(TagCompound nbt)
        {
            NBTTools.ItemStacksWriteToNBT(nbt, "Inventory", GetMainAndCloth());
        }
        public void ReadFromNBT(TagCompound nbt)
        {
            // Clearing first makes any slot absent from the tag come back empty instead of keeping
            // its old stack.
            Clear();
            foreach (var pair in NBTTools.ItemStacksReadFromNBT(nbt, "Inventory"))
            {
                // A restored key of 0 sets the held item and so fires CurrentItemChanged.
                SetInventorySlotContents(pair.Key, pair.Value);
            }
        }


        /// <summary>
        /// Raised with the inventory as sender whenever the held item is set through SetCurrentItem
        /// or flat slot 0.
        /// </summary>
        public event EventHandler CurrentItemChanged;
        private void OnCurrentItemChanged()
        {
            CurrentItemChanged?.Invoke(this, new EventArgs());
        }
    }
}
