using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Util;

namespace VelleMex.World.Block
{
    /// <summary>
    /// A door; bit 0 of met is open
    /// </summary>
    public class BlockDoor : BlockBase
    {
        public BlockDoor() : base(EnumBlock.Door, EnumMaterial.Door) { }

        public override bool IsCollidable(int met) => (met & 1) == 0;

        /// <summary>
        /// Opens or closes the door with its upper or lower half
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
