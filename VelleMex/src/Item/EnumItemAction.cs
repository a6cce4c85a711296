namespace VelleMex.Item
{
    /// <summary>
    /// What using the item does
    /// </summary>
    public enum EnumItemAction
    {
        None, Musket
    }
}
