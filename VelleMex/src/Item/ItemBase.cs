/*
 * Shared definition of an item kind: one instance per kind, referenced by every stack of it. It
 * stores the texture number, stack limit, wear limit, render quads and use action. Its virtual
 * hooks do nothing by default: right click and use finish return the stack unchanged, left click
 * reports false, and use lasts 0 ticks.
 */
using VelleMex.Entity.List;
using VelleMex.Resource;
using VelleMex.World;

namespace VelleMex.Item
{
    public class ItemBase
    {
        public EnumItem EItem { get; }
        public int NumberTexture { get; }
        public int MaxStackSize { get; }
        /// <summary>
        /// Zero unless a subclass sets it; ItemStack.DamageItemTool breaks a stack once its wear
        /// reaches this value.
        /// </summary>
        public int MaxDamage { get; protected set; }
        public bool IsRenderQuadSide { get; protected set; }
        public ItemQuadSide[] Quads { get; protected set; }
        public EnumItemAction itemUseAction = EnumItemAction.None;
        /// <summary>
        /// Damage the held item adds
        /// </summary>
        protected float damageToAttack;

        public ItemBase(EnumItem eItem, int numberTexture, int maxStackSize)
        {
            EItem = eItem;
            NumberTexture = numberTexture;
            MaxStackSize = maxStackSize;
        }

        public virtual bool IsTool() => false;

        public virtual bool IsCloth() => false;

        /// <summary>
        /// The enum member name, such as "Musket"; ItemStack.ToString uses it.
        /// </summary>
        public string GetAlias() => EItem.ToString();

        public float GetDamageToAttack() => damageToAttack;

        public virtual int GetMaxItemUseDuration(ItemStack stack) => 0;

        public virtual ItemStack OnItemRightClick(ItemStack itemStackIn, WorldBase worldIn, EntityPlayer playerIn) => itemStackIn;

        public virtual ItemStack OnItemUseFinish(ItemStack stack, WorldBase worldIn, EntityPlayer playerIn) => stack;

        public virtual bool OnItemLeftClick(ItemStack stack, EntityPlayer playerIn, WorldBase worldIn) => false;
    }
}
