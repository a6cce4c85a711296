namespace VelleMex.Item
{
    /// <summary>
    /// Действие при использовании предмета
    /// </summary>
    public enum EnumItemAction
    {
        None, Musket
    }
}
