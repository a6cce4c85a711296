/*
 * Sends a young entity to a dropped item and then takes it. ShouldExecute works only while
 * EntityAge is at most 200 and on a roll under probability, and it stores the nearest item's id
 * and block. StartExecuting paths there, and UpdateTask waits until the path ends. On the
 * following tick it calls Action, which plays a sound, passes the item to PickUpAnItem and kills
 * it.
 */
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Sound;
using VelleMex.Util;
using VelleMex.World.Chunk;

namespace VelleMex.Entity.AI
{
	/// <summary>
	/// Подбирает вещи и одевает или кладет в ящик
	/// </summary>
	public class EntityAIFollowItem : EntityAIBase
	{
		/// <summary>
		/// Максимальная дистанция поиска
		/// </summary>
		private static readonly float distanceFindMax = 24.0f;

		/// <summary>
		/// Скорость перемещения к цели
		/// </summary>
		private readonly float speed;

		/// <summary>
		/// Вероятность
		/// </summary>
		private readonly float probability;

		/// <summary>
		/// Позиция на которую нужно прийти
		/// </summary>
		private BlockPos blockPos;

		/// <summary>
		/// Идентификатор предмета на который идти
		/// </summary>
		private ushort idItem;

		/// <summary>
		/// Действие передвижения
		/// </summary>
		private bool actionMove;

		/// <summary>
		/// Действие предмету
		/// </summary>
		private bool actionItem;

		public EntityAIFollowItem(EntityInventory entity, float probability = 0.05f, float speed = 1.5f)
		{
			this.entity = entity;
			this.speed = speed;
			this.probability = probability;
			SetMutexBits(3);
		}

		public override bool ShouldExecute()
		{
			if (entity.EntityAge > 200 || entity.World.Rnd.NextFloat() >= probability)
			{
				return false;
			}
			return ItemSearch();
		}

		private bool ItemSearch()
		{
			EntityBase entityBase = entity.World.FindNearestEntityByDistance(ChunkBase.EnumEntityClassAABB.EntityItem, distanceFindMax, entity, entity.World.Rnd.NextBool());
			if (entityBase != null)
			{
				EntityItem entityItem = entityBase as EntityItem;
				if (entityItem != null)
				{
					// The id is stored rather than the object, so Action can look the item up
					// again and see whether it died meanwhile.
					idItem = entityItem.Id;
					blockPos = new BlockPos(entityItem.GetBlockPos());
					return true;
				}
			}
			return false;
		}

		private void ActionBegin()
		{
			actionMove = false;
			actionItem = true;
		}

		public override void UpdateTask()
		{
			// States run move, then item, then done: actionMove ends when the path is gone, and
			// actionItem lasts one tick.
			if (actionMove)
			{
				if (entity.GetNavigator().NoPath())
				{
					ActionBegin();
				}
			}
			else if (actionItem)
			{
				actionItem = false;
				Action();
			}
		}

		public override bool ContinueExecuting()
		{
			return actionMove || actionItem;
		}

		public override void StartExecuting()
		{
			if (!actionItem)
			{
				// If no path is found, neither flag is set, so ContinueExecuting returns false and
				// the task ends at once.
				if (entity.GetNavigator().TryMoveToXYZ(blockPos.X, blockPos.Y, blockPos.Z, speed, false))
				{
					actionMove = true;
				}
			}
		}

		public override void ResetTask()
		{
			actionMove = false;
			actionItem = false;
		}

		protected void Action()
		{
			EntityBase entityBase = entity.World.LoadedEntityList.Get(idItem);
			if (entityBase != null && !entityBase.IsDead)
			{
				EntityItem entityItem = entityBase as EntityItem;
				if (entityItem != null)
				{
					entity.PlaySound(AssetsSample.MobChickenPlop, 0.2f);
					EntityInventory entityInventory = entity as EntityInventory;
					if (entityInventory != null)
					{
						entityInventory.PickUpAnItem(entityItem);
					}
					// The item entity is marked dead in every case that reaches here, whatever
					// PickUpAnItem did with it.
					entityItem.SetDead();
				}
			}
		}
	}
}
