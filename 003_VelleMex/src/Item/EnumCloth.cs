namespace VelleMex.Item
{
    /// <summary>
    /// Одежда, число - ячейка одежды
    /// </summary>
    public enum EnumCloth
    {
        Cap = 1, Backpack = 2, Jacket = 3, Shoes = 6, Trousers = 7
    }
}
