namespace VelleMex.Inventory
{
    public static class InventoryStatic
    {
        /// <summary>
        /// Ячейка одежды, которая защищает часть тела: -1 нет, -2 вся одежда
        /// </summary>
        public static int GetIdArmorFromCloth(EnumBodyDamage enumBody)
        {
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
