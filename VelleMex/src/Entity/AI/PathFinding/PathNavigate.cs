using VelleMex.Glm;
using VelleMex.World;

namespace VelleMex.Entity.AI.PathFinding
{
    /// <summary>
    /// Leads the entity in a straight line to a target when the way is passable
    /// </summary>
    public abstract class PathNavigate
    {
        protected readonly EntityLiving entity;
        protected readonly WorldBase world;
        private vec3 target;
        private float speed;
        private float stopDistance;
        private int ticks;
        private bool noPath = true;

        protected PathNavigate(EntityLiving entity, WorldBase world)
        {
            this.entity = entity;
            this.world = world;
        }

        /// <summary>
        /// stopNear stops 2 blocks short, for following an entity
        /// </summary>
        public bool TryMoveToXYZ(float x, float y, float z, float speed, bool stopNear)
        {
            vec3 to = new vec3(x, y, z);
            if (!CanNavigate(entity.Position, to))
            {
                return false;
            }
            target = to;
            this.speed = speed;
            stopDistance = stopNear ? 2f : .5f;
            ticks = 0;
            noPath = false;
            return true;
        }

        protected abstract bool CanNavigate(vec3 from, vec3 to);

        public bool NoPath() => noPath;

        public void ClearPathEntity() => noPath = true;

        /// <summary>
        /// Sets the motion toward the target; the path ends there or after 400 ticks
        /// </summary>
        public void OnUpdateNavigation()
        {
            if (!noPath)
            {
                vec3 d = target - entity.Position;
                d.y = 0;
                if (glm.distance(d, new vec3(0)) < stopDistance || ++ticks > 400)
                {
                    noPath = true;
                    return;
                }
                d = d.normalize() * (speed * entity.speed);
                entity.Motion.x = d.x;
                entity.Motion.z = d.z;
            }
        }
    }
}
