using VelleMex.Glm;
using VelleMex.Item.List;
using VelleMex.Util;
using VelleMex.World;

namespace VelleMex.Entity.AI
{
	/// <summary>
	/// Атака из мушкета
	/// </summary>
	public class EntityAIAttackMusket : EntityAIBase
	{
		/// <summary>
		/// Время до следующего выстрела
		/// </summary>
		private int attackTick;

		/// <summary>
		/// Время до следующего поворота к цели
		/// </summary>
		private int lookTick;

		/// <summary>
		/// Расстояние вистрела
		/// </summary>
		private readonly int shotDistanceSq;

		/// <summary>
		/// Расстояние вистрела при повороте тела
		/// </summary>
		private readonly int shotDistance;

		/// <summary>
		/// Бросать
		/// </summary>
		private bool isThrower;

		public EntityAIAttackMusket(EntityLiving entity, int shotDistance = 50)
		{
			this.entity = entity;
			this.shotDistance = shotDistance;
			this.shotDistanceSq = shotDistance * shotDistance;
			// Mutex bits 0 let this task run alongside movement tasks such as followPlayer.
			SetMutexBits(0);
		}

		public override bool ShouldExecute()
		{
			return entity.GetAttackTarget() != null;
		}

		public override bool ContinueExecuting()
		{
			return entity.GetAttackTarget() != null;
		}

		public override void StartExecuting()
		{
			attackTick = entity.World.Rnd.Next(20);
		}

		public override void UpdateTask()
		{
			EntityLiving entityLiving = entity.GetAttackTarget();
			if (entityLiving != null)
			{
				// The shot fires on the tick after the aim succeeded, with the head turned by a
				// random spread of up to ±pi20 yaw and ±pi15 pitch.
				if (isThrower && !entity.World.IsRemote)
				{
					WorldServer worldServer = entity.World as WorldServer;
					if (worldServer != null)
					{
						isThrower = false;
						if (entity.IsEntityVisible(entityLiving, shotDistance, true, entity.World.Rnd.NextBool()))
						{
							Rand rand = entity.World.Rnd;
							entity.SetRotationHead(
								entity.RotationYawHead + (rand.NextFloat() - rand.NextFloat()) * glm.pi20,
								entity.RotationPitch + (rand.NextFloat() - rand.NextFloat()) * glm.pi15);
							entity.SwingItem();
							ItemMusket.Shot(worldServer, entity);
						}
					}
				}
				if (attackTick > 0)
				{
					attackTick--;
					if (lookTick > 0)
					{
						lookTick--;
					}
					else
					{
						LookPositionWithEntity(entityLiving);
						lookTick = 5;
					}
				}
				else
				{
					if (LookPositionWithEntity(entityLiving))
					{
						// Shots come 40 to 99 ticks apart. On failed aiming attackTick stays 0, so
						// aiming is retried every tick.
						attackTick = 40 + entity.World.Rnd.Next(60);
						isThrower = true;
					}
				}
			}
		}

		private bool LookPositionWithEntity(EntityLiving entityLiving)
		{
			float distanceSq = entity.GetDistanceSq(entityLiving.Position.x, entityLiving.Position.y, entityLiving.Position.z);
			// Squared distance is compared with shotDistanceSq (2500 for the default 50) to avoid a
			// square root unless the target is between 1 and 50 blocks away.
			if (distanceSq > 1.0f && distanceSq < shotDistanceSq)
			{
				distanceSq = Mth.Sqrt(distanceSq);
				if (entity.IsEntityVisible(entityLiving, shotDistance, true, entity.World.Rnd.NextBool(), distanceSq))
				{
					entity.GetLookHelper().SetLookPositionWithEntity(entityLiving, 30.0f, 5.0f, 0.0f);
					entity.UpLastAttacker();
					return true;
				}
			}
			return false;
		}
	}
}
