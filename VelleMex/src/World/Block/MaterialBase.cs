/*
 * Wraps a material kind; each block builds its own instance.
 */
namespace VelleMex.World.Block
{
    public class MaterialBase
    {
        public EnumMaterial EMaterial { get; }

        public MaterialBase(EnumMaterial eMaterial) => EMaterial = eMaterial;
    }
}
