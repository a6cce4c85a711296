/*
 * Head-turning helper. Tasks set a target point and turn limits, and OnUpdateLook moves the head's
 * yaw and pitch a bounded step toward that point on each call. isLooking is never cleared, so the
 * head keeps tracking the last point set until another call replaces it.
 */
using System;
using VelleMex.Glm;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Turns the head toward a point, at most the given degrees a tick
    /// </summary>
    public class EntityLookHelper
    {
        private readonly EntityLiving entity;
        private vec3 pos;
        private float deltaYaw;
        private float deltaPitch;
        private bool isLooking;

        public EntityLookHelper(EntityLiving entity) => this.entity = entity;

        public void SetLookPositionWithEntity(EntityBase target, float deltaYaw, float deltaPitch, float offsetY)
        {
            SetLookPosition(target.GetPositionEyes() + new vec3(0, offsetY, 0), deltaYaw, deltaPitch);
        }

        public void SetLookPosition(vec3 pos, float deltaYaw, float deltaPitch)
        {
            this.pos = pos;
            this.deltaYaw = deltaYaw;
            this.deltaPitch = deltaPitch;
            isLooking = true;
        }

        public void OnUpdateLook()
        {
            if (isLooking)
            {
                vec3 d = pos - entity.GetPositionEyes();
                // Yaw from Atan2(x, z) is in radians and zero along +z, the same convention
                // DropItem uses with Sin(yaw) and Cos(yaw).
                float yaw = (float)Math.Atan2(d.x, d.z);
                float pitch = (float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
                entity.SetRotationHead(Approach(entity.RotationYawHead, yaw, deltaYaw), Approach(entity.RotationPitch, pitch, deltaPitch));
            }
        }

        private static float Approach(float from, float to, float maxDegrees)
        {
            float max = maxDegrees * glm.pi / 180f;
            // IEEERemainder brings the difference into the range -pi to pi, so the head turns the
            // short way. For example, turning from 170° to -170° gives +20°, not -340°.
            float d = (float)Math.IEEERemainder(to - from, Math.PI * 2);
            // The step is clamped to the limit in radians; with 10 degrees, max is about 0.1745.
            return from + Math.Max(-max, Math.Min(max, d));
        }
    }
}
