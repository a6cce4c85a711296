/*
 * Clothing: stack size 1, a slot kind from EnumCloth, an armour value, and a wear limit of 500 for
 * every garment.
 */
namespace VelleMex.Item.List
{
    /// <summary>
    /// Clothing with armour
    /// </summary>
    public class ItemUniCloth : ItemBase
    {
        public EnumCloth Cloth { get; }
        public int Armor { get; }

        public ItemUniCloth(EnumItem eItem, int numberTexture, EnumCloth cloth, int armor) : base(eItem, numberTexture, 1)
        {
            Cloth = cloth;
            Armor = armor;
            MaxDamage = 500;
        }

        public override bool IsCloth() => true;
    }
}
