namespace VelleMex.Inventory
{
    /// <summary>
    /// Источник урона
    /// </summary>
    public enum EnumDamageSource
    {
        Attack, Piece
    }
}
