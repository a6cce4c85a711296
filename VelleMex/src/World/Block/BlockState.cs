namespace VelleMex.World.Block
{
    /// <summary>
    /// A block and its extra data
    /// </summary>
    public struct BlockState
    {
        public int id;
        public int met;

        public BlockState(EnumBlock eBlock, int met = 0)
        {
            id = (int)eBlock;
            this.met = met;
        }

        public BlockBase GetBlock() => Blocks.GetBlockCache((EnumBlock)id);
    }
}
