/*
 * Search-and-walk task. With a given chance on each check, it scans a 17 by 17 area over a few
 * layers around the entity for a block that a subclass accepts. It paths to the first match and
 * lets the subclass act once within the acceptance radius. Check records the match in blockPos and
 * StartExecuting reads it, so a subclass's Check must set blockPos before returning true.
 */
using VelleMex.Glm;
using VelleMex.Util;
using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// With the probability looks for a block nearby, walks to it and acts on it
    /// </summary>
    public abstract class EntityAIFindItem : EntityAIBase
    {
        private readonly float probability;
        private readonly float speed;
        /// <summary>
        /// The vertical scan range relative to the entity's block is inclusive: by default from two
        /// below to two above.
        /// </summary>
        protected int yUp = 2;
        protected int yDown = -2;
        /// <summary>
        /// Distance from the block's centre at which Action runs.
        /// </summary>
        protected float acceptanceRadius = 2f;
        protected BlockPos blockPos;
        /// <summary>
        /// Set when no path can be made, when the block is reached or when navigation ends; any of
        /// these ends the task.
        /// </summary>
        private bool done;

        protected EntityAIFindItem(EntityLiving entity, float probability, float speed)
        {
            this.entity = entity;
            this.probability = probability;
            this.speed = speed;
            SetMutexBits(1);
        }

        public override bool ShouldExecute()
        {
            if (entity.World.Rnd.NextFloat() >= probability)
            {
                return false;
            }
            BlockPos pos = entity.GetBlockPos();
            // Layers are scanned from yDown upward and the first match wins, so lower blocks take
            // precedence.
            for (int y = yDown; y <= yUp; y++)
            {
                for (int x = -8; x <= 8; x++)
                {
                    for (int z = -8; z <= 8; z++)
                    {
                        if (Check(pos.X + x, pos.Y + y, pos.Z + z))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests a block; a match keeps blockPos
        /// </summary>
        protected abstract bool Check(int x, int y, int z);

        /// <summary>
        /// Action at the block found
        /// </summary>
        protected abstract void Action();

        /// <summary>
        /// Whether the block is eBlock, for Check
        /// </summary>
        protected bool CheckBlock(int x, int y, int z, EnumBlock eBlock)
        {
            BlockPos pos = new BlockPos(x, y, z);
            if (entity.World.GetBlockState(pos).id == (int)eBlock)
            {
                blockPos = pos;
                return true;
            }
            return false;
        }

        public override void StartExecuting()
        {
            // If no path can be made, the task ends at the next continue check without acting.
            done = !entity.GetNavigator().TryMoveToXYZ(blockPos.X + .5f, blockPos.Y, blockPos.Z + .5f, speed, false);
        }

        public override bool ContinueExecuting() => !done;

        public override void UpdateTask()
        {
            // Measured from the block's centre to the entity's feet position.
            if (glm.distance(blockPos.ToVec3Center(), entity.Position) <= acceptanceRadius)
            {
                entity.GetNavigator().ClearPathEntity();
                done = true;
                // done is set before Action, so the task ends after this one action.
                Action();
            }
            else if (entity.GetNavigator().NoPath())
            {
                // Navigation ended short of the block, so the task gives up without acting.
                done = true;
            }
        }
    }
}
