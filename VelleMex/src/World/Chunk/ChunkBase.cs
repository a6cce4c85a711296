/*
 * Holds one chunk's blocks in a flat array and handles reads, writes, box tiles and light by local
 * position, with x and z from 0 to 15. Each block's id and met are packed into one ushort. Writes
 * keep the tile dictionary in step with Box blocks, adding storage when a box appears and dropping
 * it when the box goes. Light is worked out again on every call.
 */
using System.Collections.Generic;
using VelleMex.Glm;
using VelleMex.TileEntity.List;
using VelleMex.Util;
using VelleMex.World.Block;

namespace VelleMex.World.Chunk
{
    /// <summary>
    /// 16 x 16 columns 128 high, a block and its met in one ushort
    /// </summary>
    public class ChunkBase
    {
        public enum EnumEntityClassAABB
        {
            EntityLiving, EntityItem, EntityPlayer
        }

        public const int HEIGHT = 128;

        public int X { get; }
        public int Z { get; }

        private readonly ushort[] data = new ushort[16 * 16 * HEIGHT];
        /// <summary>
        /// Box tiles by local position
        /// </summary>
        private readonly Dictionary<BlockPos, TileEntityStorage> tileEntities = new Dictionary<BlockPos, TileEntityStorage>();

        public ChunkBase(int x, int z)
        {
            X = x;
            Z = z;
        }

        public BlockState GetBlockState(int x, int y, int z)
        {
            if (y < 0 || y >= HEIGHT)
            {
                return new BlockState();
            }
            // Each layer takes 256 entries and each row 16, so x 3, y 2, z 5 gives 512 + 80 + 3 =
            // 595. The low 12 bits hold the id and the top 4 the met.
            int value = data[y << 8 | z << 4 | x];
            return new BlockState((EnumBlock)(value & 0xFFF), value >> 12);
        }

        /// <summary>
        /// Sets a block; a box gets its tile
        /// </summary>
        public void SetBlockState(int x, int y, int z, BlockState state)
        {
            int index = y << 8 | z << 4 | x;
            // The old id is read before it is overwritten, so replacing a box with another box
            // keeps its tile.
            bool wasBox = (data[index] & 0xFFF) == (int)EnumBlock.Box;
            // met must be 0..15 to fit the top four bits.
            data[index] = (ushort)(state.id | state.met << 12);
            if (wasBox != (state.id == (int)EnumBlock.Box))
            {
                BlockPos pos = new BlockPos(x, y, z);
                if (wasBox)
                {
                    tileEntities.Remove(pos);
                }
                else
                {
                    tileEntities[pos] = new TileEntityStorage();
                }
            }
        }

        public TileEntityStorage GetTileEntity(int x, int y, int z)
        {
            // Returns null where no box tile is stored.
            tileEntities.TryGetValue(new BlockPos(x, y, z), out TileEntityStorage tileEntity);
            return tileEntity;
        }

        /// <summary>
        /// Light of a block: x from the block itself, y the sky (1 when nothing solid is above)
        /// </summary>
        public vec2 GetLight(int x, int y, int z)
        {
            float sky = 1f;
            // Any solid block above sets sky to 0, while a block on the top layer skips the loop
            // and gets 1.
            for (int i = y + 1; i < HEIGHT; i++)
            {
                if (GetBlockState(x, i, z).GetBlock().Material.EMaterial == EnumMaterial.Solid)
                {
                    sky = 0f;
                    break;
                }
            }
            return new vec2(GetBlockState(x, y, z).GetBlock().LightValue, sky);
        }
    }
}
