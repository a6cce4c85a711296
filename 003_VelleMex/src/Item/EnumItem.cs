namespace VelleMex.Item
{
    /// <summary>
    /// Предметы, Block - отметка пустого
    /// </summary>
    public enum EnumItem
    {
        Block, CapLeather, BackpackLeather, JacketLeather, ShoesLeather, TrousersLeather,
        PickaxeSteel, Musket, MusketLoaded, Shot, Charge, Leather, CannedFood
    }
}
