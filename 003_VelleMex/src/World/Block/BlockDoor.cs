using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Util;

namespace VelleMex.World.Block
{
    /// <summary>
    /// Дверь, бит 0 met - открыта
    /// </summary>
    public class BlockDoor : BlockBase
    {
        public BlockDoor() : base(EnumBlock.Door, EnumMaterial.Door) { }

        public override bool IsCollidable(int met) => (met & 1) == 0;

        /// <summary>
        /// Открывает или закрывает дверь вместе с её верхней или нижней половиной
        /// </summary>
        public override bool OnBlockActivated(WorldBase worldIn, EntityPlayer entityPlayer, BlockPos blockPos, BlockState state, Pole side, vec3 facing)
        {
            for (int y = blockPos.Y - 1; y <= blockPos.Y + 1; y++)
            {
                BlockPos pos = new BlockPos(blockPos.X, y, blockPos.Z);
                BlockState blockState = worldIn.GetBlockState(pos);
                if (blockState.id == state.id)
                {
                    worldIn.SetBlockState(pos, new BlockState(EnumBlock.Door, blockState.met ^ 1));
                }
            }
            return true;
        }
    }
}
