namespace VelleMex.Item
{
    /// <summary>
    /// Items; Block marks none
    /// </summary>
    public enum EnumItem
    {
        Block, CapLeather, BackpackLeather, JacketLeather, ShoesLeather, TrousersLeather,
        PickaxeSteel, Musket, MusketLoaded, Shot, Charge, Leather, CannedFood
    }
}
