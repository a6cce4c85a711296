/*
 * Writes a fixed house shape through StructureBase.SetBlock, in coordinates relative to the
 * structure origin. rand only decides whether the box or the furnace takes x = 4.
 */
using VelleMex.Util;
using VelleMex.World.Block;

namespace VelleMex.World.Gen.Structure
{
    public static class StructureBuildings
    {
        /// <summary>
        /// A 13 x 13 house on a 19 x 19 foundation, the door in front, a box, a furnace and a torch inside
        /// </summary>
        public static void GenMansion(int depth, int rise, Rand rand)
        {
            for (int x = -9; x <= 9; x++)
            {
                for (int z = -9; z <= 9; z++)
                {
                    for (int y = -depth - 1; y < rise + 6; y++)
                    {
                        // x * x == 36 picks x = 6 or -6. Walls stand on the 13 x 13 edge for y 0
                        // to 3, with a full roof at y 4. Below y 0 is stone, depth + 1 layers
                        // deep, and the rest up to rise + 5 is cleared to air.
                        bool wall = x >= -6 && x <= 6 && z >= -6 && z <= 6 && (y == 4 || y >= 0 && y < 4 && (x * x == 36 || z * z == 36));
                        StructureBase.SetBlock(x, y, z, y < 0 || wall ? EnumBlock.Stone : EnumBlock.Air);
                    }
                }
            }
            StructureBase.SetBlock(0, 0, 6, EnumBlock.Door);
            StructureBase.SetBlock(0, 1, 6, EnumBlock.Door);
            int side = rand.NextBool() ? 4 : -4;
            StructureBase.SetBlock(side, 0, -4, EnumBlock.Box);
            StructureBase.SetBlock(-side, 0, -4, EnumBlock.Furnace);
            StructureBase.SetBlock(0, 2, -5, EnumBlock.Torch);
        }
    }
}
