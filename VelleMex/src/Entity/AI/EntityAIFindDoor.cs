/*
 * Specialises EntityAIFindItem to look for door blocks whose metadata has bit 0 set, from 4 blocks
 * below to 6 above, with acceptanceRadius 2. Action activates the stored door only if the entity
 * is under 4 blocks from its centre.
 */
using VelleMex.Glm;
using VelleMex.Inventory;
using VelleMex.Item;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
	/// <summary>
	/// Ищет дверь и открывает
	/// </summary>
	public class EntityAIFindDoor : EntityAIFindItem
	{
		public EntityAIFindDoor(EntityLiving entity, float probability = 0.08f, float speed = 1.0f)
			: base(entity, probability, speed)
		{
			yUp = 6;
			yDown = -4;
			acceptanceRadius = 2.0f;
		}

		/// <summary>
		/// Проверка блока
		/// </summary>
		protected override bool Check(int x, int y, int z)
		{
			BlockState blockState = entity.World.GetBlockState(new BlockPos(x, y, z));
			if ((blockState.met & 1) != 0)
			{
				if (blockState.GetBlock().Material.EMaterial == EnumMaterial.Door)
				{
					blockPos = new BlockPos(x, y, z);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Действие найденного
		/// </summary>
		protected override void Action()
		{
			if (glm.distance(blockPos.ToVec3Center(), entity.Position) < 4.0f)
			{
				// The block is read again and both checks are repeated, since the door may have
				// changed or gone while the entity walked.
				BlockState blockState = entity.World.GetBlockState(blockPos);
				if ((blockState.met & 1) != 0)
				{
					BlockBase blockBase = blockState.GetBlock();
					if (blockBase.Material.EMaterial == EnumMaterial.Door)
					{
						blockBase.OnBlockActivated(entity.World, null, blockPos, blockState, Pole.All, new vec3());
					}
				}
			}
		}
	}
}
