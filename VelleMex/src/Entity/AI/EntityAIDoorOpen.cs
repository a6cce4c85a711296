/*
 * Lets a stuck entity open a door next to it. ShouldExecute holds while the navigator still has a
 * path but horizontal motion is under 0.01 each way. StartExecuting then scans the blocks around
 * the entity at the height of its centre and activates the first door found in a loaded chunk;
 * ContinueExecuting returns false.
 */
using VelleMex.Glm;
using VelleMex.Item;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;
using VelleMex.World.Chunk;

namespace VelleMex.Entity.AI
{
	/// <summary>
	/// Открытие двери
	/// </summary>
	public class EntityAIDoorOpen : EntityAIBase
	{
		public EntityAIDoorOpen(EntityLiving entity)
		{
			this.entity = entity;
		}

		public override bool ShouldExecute()
		{
			return !entity.GetNavigator().NoPath() &&
				entity.Motion.x > -0.01f && entity.Motion.x < 0.01f &&
				entity.Motion.z > -0.01f && entity.Motion.z < 0.01f;
		}

		public override bool ContinueExecuting()
		{
			return false;
		}

		public override void StartExecuting()
		{
			WorldBase world = entity.World;
			BlockPos blockPos = new BlockPos();
			AxisAlignedBB axisAlignedBB = entity.BoundingBox.Expand(new vec3(1.0f, 0.0f, 1.0f));
			int minX = Mth.Floor(axisAlignedBB.Min.x);
			// The box is widened by 1 on x and z; adding 1 before flooring, with an exclusive
			// limit, covers the block holding Max. For example, Max.x 5.7 gives maxX 6, so block 5
			// is still checked.
			int maxX = Mth.Floor(axisAlignedBB.Max.x + 1.0f);
			int minZ = Mth.Floor(axisAlignedBB.Min.z);
			int maxZ = Mth.Floor(axisAlignedBB.Max.z + 1.0f);
			blockPos.Y = Mth.Floor(entity.GetPositionCenter().y);
			for (int i = minX; i < maxX; i++)
			{
				for (int j = minZ; j < maxZ; j++)
				{
					if (world.ChunkPr.IsChunkLoaded(new vec2i(i >> 4, j >> 4)))
					{
						blockPos.X = i;
						blockPos.Z = j;
						BlockState blockState = world.GetBlockState(blockPos);
						BlockBase blockBase = blockState.GetBlock();
						if (blockBase.Material.EMaterial == EnumMaterial.Door)
						{
							blockBase.OnBlockActivated(world, null, blockPos, blockState, Pole.All, new vec3());
							return;
						}
					}
				}
			}
		}
	}
}
