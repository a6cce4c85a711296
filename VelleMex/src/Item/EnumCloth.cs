namespace VelleMex.Item
{
    /// <summary>
    /// Clothing; the number is its cloth slot
    /// </summary>
    public enum EnumCloth
    {
        Cap = 1, Backpack = 2, Jacket = 3, Shoes = 6, Trousers = 7
    }
}
