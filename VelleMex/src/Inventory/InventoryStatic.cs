/*
 * Maps a damaged body part to the index of the clothing slot that protects it.
 */
namespace VelleMex.Inventory
{
    public static class InventoryStatic
    {
        /// <summary>
        /// Cloth slot guarding the body part: -1 none, -2 all clothing
        /// </summary>
        public static int GetIdArmorFromCloth(EnumBodyDamage enumBody)
        {
            // Legs give 7 and Feet 6; All gives -2, and any other part gives -1.
            switch (enumBody)
            {
                case EnumBodyDamage.Head: return 1;
                case EnumBodyDamage.Body: return 3;
                case EnumBodyDamage.Feet: return 6;
                case EnumBodyDamage.Legs: return 7;
                case EnumBodyDamage.All: return -2;
                default: return -1;
            }
        }
    }
}
