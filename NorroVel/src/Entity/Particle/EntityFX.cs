using VelleMex.Entity;
using VelleMex.Glm;
using VelleMex.World;

namespace NorroVel.Entity.Particle
{
    /// <summary>
    /// A particle; the renderer reads its frame, colour, scale and age
    /// </summary>
    public class EntityFX : EntityBase
    {
        public vec2i textureUV;
        public vec3 color = new vec3(1f);
        public int particleAge;
        public int particleMaxAge;
        public float particleScale;

        public EntityFX(WorldBase world, vec3 pos, vec3 motion) : base(world)
        {
            type = EnumEntities.Particle;
            width = height = .2f;
            LastTickPos = PositionPrev = Position = pos;
            Motion = motion;
            particleScale = .5f + rand.NextFloat() * .5f;
            particleMaxAge = 4 + rand.Next(16);
        }

        /// <summary>
        /// Ages, flies without collision and dies at its maximum age
        /// </summary>
        public override void Update()
        {
            LastTickPos = PositionPrev = Position;
            if (particleAge++ >= particleMaxAge) SetDead();
            Position = Position + Motion;
            Motion = Motion * .98f;
        }

        /// <summary>
        /// World light at the particle: x from blocks, y from the sky
        /// </summary>
        public virtual vec2 GetBrightnessForRender() => World.GetLightBrightness(GetBlockPos());
    }
}
