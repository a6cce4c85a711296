namespace VelleMex.Inventory
{
    /// <summary>
    /// Body part that took the damage
    /// </summary>
    public enum EnumBodyDamage
    {
        Other, Head, Body, Legs, Feet, All
    }
}
