using System.Collections.Generic;
using VelleMex.Glm;
using VelleMex.TileEntity.List;
using VelleMex.Util;
using VelleMex.World.Block;

namespace VelleMex.World.Chunk
{
    /// <summary>
    /// Чанк 16 x 16 столбцов высотой 128, блок и met в одном ushort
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
        /// Тайлы ящиков по локальной позиции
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
            int value = data[y << 8 | z << 4 | x];
            return new BlockState((EnumBlock)(value & 0xFFF), value >> 12);
        }

        /// <summary>
        /// Ставит блок, ящик получает свой тайл
        /// </summary>
        public void SetBlockState(int x, int y, int z, BlockState state)
        {
            data[y << 8 | z << 4 | x] = (ushort)(state.id | state.met << 12);
            BlockPos pos = new BlockPos(x, y, z);
            if (state.id != (int)EnumBlock.Box)
            {
                tileEntities.Remove(pos);
            }
            else if (!tileEntities.ContainsKey(pos))
            {
                tileEntities[pos] = new TileEntityStorage();
            }
        }

        public TileEntityStorage GetTileEntity(int x, int y, int z)
        {
            tileEntities.TryGetValue(new BlockPos(x, y, z), out TileEntityStorage tileEntity);
            return tileEntity;
        }

        /// <summary>
        /// Свет блока: x - от самого блока, y - небо (1, если выше нет твёрдого блока)
        /// </summary>
        public vec2 GetLight(int x, int y, int z)
        {
            float sky = 1f;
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
