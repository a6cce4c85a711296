/*
 * Decides when a poacher flips between calm and aggressive, and ShouldExecute returns true only on
 * such a flip. An attack or AI target keeps it aggressive. With neither, a set flag is dropped;
 * otherwise a random roll under probability starts a scan of nearby living entities, and the
 * closest visible one becomes the attack target. Players for which IsItemNull holds and who stand
 * over 12 blocks from home are never targeted and only draw a warning phrase.
 */
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Util;
using VelleMex.World.Chunk;
using System.Collections.Generic;
using VelleMex.Sound;

namespace VelleMex.Entity.AI
{
	/// <summary>
	/// Отделяет сущьность на агрессию, спокойное
	/// </summary>
	public class EntityAIAggressivedPoacher : EntityAIAggressived
	{
		/// <summary>
		/// Дистанция включения агрессии
		/// </summary>
		private const float distanceAggressive = 12.0f;

		/// <summary>
		/// Дистанция поиска сущьности для агрессии
		/// </summary>
		private const float distanceFindMax = 48.0f;

		/// <summary>
		/// Время между звуками спокойных браконьеров
		/// </summary>
		private int timeSound;

		public EntityAIAggressivedPoacher(EntityLiving entity, float probability = 0.2f) : base(entity, probability)
		{
		}

		/// <summary>
		/// Example with the default 0.2: with no targets and aggressive set, the flag is cleared
		/// and true is returned. The next call rolls, and only a roll under 0.2 runs CheckEnemy.
		/// </summary>
		public override bool ShouldExecute()
		{
			attack = entity.GetAttackTarget() != null;
			if (!attack)
			{
				attack = entity.GetAITarget() != null;
			}
			if (!attack)
			{
				if (aggressive)
				{
					aggressive = false;
					return true;
				}
				if (entity.World.Rnd.NextFloat() >= probability)
				{
					return false;
				}
				if (CheckEnemy())
				{
					aggressive = true;
					return true;
				}
			}
			else if (!aggressive)
			{
				aggressive = true;
				return true;
			}
			return false;
		}

		private bool CheckEnemy()
		{
			//Искать нападавшего
			AxisAlignedBB axisAlignedBB = entity.BoundingBox.Expand(new vec3(distanceFindMax, 24.0f, distanceFindMax));
			// Searches 48 blocks sideways and 24 up and down around the poacher's box, leaving the
			// poacher itself out by id.
			List<EntityBase> listEntity = entity.World.GetEntitiesWithinAABB(ChunkBase.EnumEntityClassAABB.EntityLiving, axisAlignedBB, entity.Id);
			EntityPlayer entityPlayerFind = null; // Сущьность игрока которого нужно найти
			float distanceMinPlayer = float.MaxValue;
			EntityLiving entityFind = null; // Сущьность которую нужно найти
			float distanceMin = float.MaxValue;
			float distanceEntity = 0.0f;
			for (int i = 0; i < listEntity.Count; i++)
			{
				EntityLiving entityLiving = listEntity[i] as EntityLiving;
				if (entityLiving != null)
				{
					EnumEntities type = entityLiving.GetEntityType();
					if (type == EnumEntities.Pakan || type == EnumEntities.Chemoglot || entityLiving is EntityPlayer)
					{
						if (!entityLiving.IsInvisible())
						{
							EntityPlayer entityPlayer = entityLiving as EntityPlayer;
							if (entityPlayer != null)
							{
								if (entityPlayer.DisableDamage)
								{
									continue;
								}
								// Such players are kept apart as the nearest one and never
								// targeted; any other player, Pakan or Chemoglot competes for the
								// nearest-target slot.
								if (entityPlayer.InventPlayer.IsItemNull() && entityPlayer.GetDistance(entity.GetPosHome()) > distanceAggressive)
								{
									if (!CheckDis(entityPlayer, distanceMinPlayer, ref distanceEntity))
									{
										continue;
									}
									distanceMinPlayer = distanceEntity;
									entityPlayerFind = entityPlayer;
									continue;
								}
							}
							if (CheckDis(entityLiving, distanceMin, ref distanceEntity))
							{
								distanceMin = distanceEntity;
								entityFind = entityLiving;
							}
						}
					}
				}
			}

			// timeSound counts scans, not ticks: the phrase plays, then ten more such scans pass
			// before it can play again.
			if (entityFind == null && entityPlayerFind != null)
			{
				if (timeSound > 0)
				{
					timeSound--;
				}
				else
				{
					entity.PlaySoundSay(EnumSoundSay.DontTouchMe);
					timeSound = 10;
				}
			}

			if (entityFind != null)
			{
				entity.SetAttackTarget(entityFind);
				return true;
			}
			return false;
		}

		private bool CheckDis(EntityLiving entityLiving, float distanceMin, ref float distanceEntity)
		{
			// distanceEntity is written even when the check fails; callers read it only after a
			// true result.
			distanceEntity = entity.GetDistanceToEntity(entityLiving);
			if (distanceEntity < distanceMin && entity.IsEntityVisible(entityLiving, distanceFindMax, false, true, distanceEntity))
			{
				return true;
			}
			return false;
		}

		public override bool ContinueExecuting()
		{
			return false;
		}
	}
}
