/*
 * Block materials; by default only Solid is collidable.
 */
namespace VelleMex.World.Block
{
    public enum EnumMaterial
    {
        Air, Solid, Water, Door, Decor
    }
}
