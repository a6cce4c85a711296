/*
 * Block kinds; their values index the Blocks registry.
 */
namespace VelleMex.World.Block
{
    public enum EnumBlock
    {
        Air, Stone, Dirt, Turf, Water, Door, Torch, Furnace, Box
    }
}
