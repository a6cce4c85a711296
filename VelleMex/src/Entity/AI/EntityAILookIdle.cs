/*
 * Idle look task. On a 2% chance per check it picks a random yaw and aims the head at a point one
 * block away at eye height, turning up to 10 degrees a tick. The task ends at the next check, but
 * the look helper keeps turning toward that point.
 */
using System;
using VelleMex.Glm;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// With a small probability looks a random way
    /// </summary>
    public class EntityAILookIdle : EntityAIBase
    {
        public EntityAILookIdle(EntityLiving entity)
        {
            this.entity = entity;
            SetMutexBits(2);
        }

        public override bool ShouldExecute() => entity.World.Rnd.NextFloat() < .02f;

        public override bool ContinueExecuting() => false;

        public override void StartExecuting()
        {
            double yaw = entity.World.Rnd.NextDouble() * Math.PI * 2;
            entity.GetLookHelper().SetLookPosition(entity.GetPositionEyes() + new vec3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw)), 10f, 10f);
        }
    }
}
