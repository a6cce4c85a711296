using System.Collections.Generic;
using VelleMex.Glm;
using VelleMex.Util;
using VelleMex.World.Block;
using VelleMex.World.Chunk;

namespace VelleMex.World.Gen.Structure
{
    /// <summary>
    /// Collects a structure's blocks relative to its start and direction, then copies them into chunks
    /// </summary>
    public static class StructureBase
    {
        public struct Location
        {
            public vec2i pos;
            public Direction direction;
        }

        /// <summary>
        /// Where the front faces: Turn0 +z, Turn90 +x, Turn180 -z, Turn270 -x
        /// </summary>
        public enum Direction
        {
            Turn0, Turn90, Turn180, Turn270
        }

        private static BlockPos begin;
        private static Direction direction;
        private static readonly Dictionary<BlockPos, BlockState> blocks = new Dictionary<BlockPos, BlockState>();

        public static void Begin(int x, int y, int z, Direction dir)
        {
            begin = new BlockPos(x, y, z);
            direction = dir;
            blocks.Clear();
        }

        /// <summary>
        /// A block in structure coordinates, z forward along the direction
        /// </summary>
        public static void SetBlock(int x, int y, int z, EnumBlock eBlock)
        {
            int wx = direction == Direction.Turn0 ? x : direction == Direction.Turn90 ? z : direction == Direction.Turn180 ? -x : -z;
            int wz = direction == Direction.Turn0 ? z : direction == Direction.Turn90 ? -x : direction == Direction.Turn180 ? -z : x;
            blocks[new BlockPos(begin.X + wx, begin.Y + y, begin.Z + wz)] = new BlockState(eBlock);
        }

        /// <summary>
        /// Copies only the blocks that fall in the chunk
        /// </summary>
        public static void ImportWorld(int chunkX, int chunkZ, ChunkBase chunk)
        {
            foreach (var pair in blocks)
            {
                if (pair.Key.X >> 4 == chunkX && pair.Key.Z >> 4 == chunkZ)
                {
                    chunk.SetBlockState(pair.Key.X & 15, pair.Key.Y, pair.Key.Z & 15, pair.Value);
                }
            }
        }
    }
}
