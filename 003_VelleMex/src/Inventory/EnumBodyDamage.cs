namespace VelleMex.Inventory
{
    /// <summary>
    /// Часть тела, по которой пришёлся урон
    /// </summary>
    public enum EnumBodyDamage
    {
        Other, Head, Body, Legs, Feet, All
    }
}
