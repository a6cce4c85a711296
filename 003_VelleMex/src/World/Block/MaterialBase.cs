namespace VelleMex.World.Block
{
    /// <summary>
    /// Материал блока
    /// </summary>
    public class MaterialBase
    {
        public EnumMaterial EMaterial { get; }

        public MaterialBase(EnumMaterial eMaterial) => EMaterial = eMaterial;
    }
}
