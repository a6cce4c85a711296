/*
 * Registry of one BlockBase per block kind, in EnumBlock order, because GetBlockCache indexes by
 * the enum's integer value. Initialized must run first; only the torch gives light, at the full
 * value of 1.
 */
namespace VelleMex.World.Block
{
    public static class Blocks
    {
        private static BlockBase[] blocks;

        public static void Initialized()
        {
            blocks = new BlockBase[]
            {
                new BlockBase(EnumBlock.Air, EnumMaterial.Air),
                new BlockBase(EnumBlock.Stone, EnumMaterial.Solid),
                new BlockBase(EnumBlock.Dirt, EnumMaterial.Solid),
                new BlockBase(EnumBlock.Turf, EnumMaterial.Solid),
                new BlockBase(EnumBlock.Water, EnumMaterial.Water),
                new BlockDoor(),
                new BlockBase(EnumBlock.Torch, EnumMaterial.Decor, 1f),
                new BlockBase(EnumBlock.Furnace, EnumMaterial.Solid),
                new BlockBase(EnumBlock.Box, EnumMaterial.Solid)
            };
        }

        public static BlockBase GetBlockCache(EnumBlock eBlock) => blocks[(int)eBlock];
    }
}
