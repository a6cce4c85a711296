/*
 * Registry holding one ItemBase per item kind. Initialized must run before GetItemCache.
 * GetItemCache indexes the array by the enum's integer value, so array positions must follow
 * EnumItem order. Position 0 holds null, so the kind with value 0 has no item.
 */
using VelleMex.Item.List;

namespace VelleMex.Item
{
    /// <summary>
    /// The one instance of each item
    /// </summary>
    public static class Items
    {
        private static ItemBase[] items;

        public static void Initialized()
        {
            items = new ItemBase[]
            {
                null,
                new ItemUniCloth(EnumItem.CapLeather, 1, EnumCloth.Cap, 10),
                new ItemUniCloth(EnumItem.BackpackLeather, 2, EnumCloth.Backpack, 5),
                new ItemUniCloth(EnumItem.JacketLeather, 3, EnumCloth.Jacket, 20),
                new ItemUniCloth(EnumItem.ShoesLeather, 4, EnumCloth.Shoes, 10),
                new ItemUniCloth(EnumItem.TrousersLeather, 5, EnumCloth.Trousers, 15),
                new ItemTool(EnumItem.PickaxeSteel, 6, 1000, 4f),
                new ItemMusket(EnumItem.Musket, 7),
                new ItemMusket(EnumItem.MusketLoaded, 7),
                new ItemBase(EnumItem.Shot, 9, 64),
                new ItemBase(EnumItem.Charge, 10, 64),
                new ItemBase(EnumItem.Leather, 11, 64),
                new ItemBase(EnumItem.CannedFood, 12, 16)
            };
        }

        /// <summary>
        /// An EnumItem value past the end of the array throws; the two musket entries share texture
        /// 7 but are separate instances.
        /// </summary>
        public static ItemBase GetItemCache(EnumItem eItem) => items[(int)eItem];
    }
}
