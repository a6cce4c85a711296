/*
 * A motionless spark particle with a random lifetime, whose texture frame advances on random ticks
 * while it shrinks. Its first frames keep a fixed brightness and tint it lighter, and later frames
 * turn it grey and use the base brightness.
 */
using VelleMex.Glm;
using VelleMex.World;

namespace NorroVel.Entity.Particle
{
    public class EntitySparkFX : EntityFX
    {
        /// <summary>
        /// Brightness
        /// </summary>
        private vec2 brightness;
        /// <summary>
        /// Is particle begin effect
        /// </summary>
        private bool begin = true;

        /// <summary>
        /// Конструктор класс
        /// </summary>
        public EntitySparkFX(WorldBase world, vec3 pos, vec3 motion) : base(world, pos, motion)
        {
            textureUV = new vec2i(0, 0);
            color = new vec3(1.0f, this.rand.NextFloat(), 0.0f);
            Motion = new vec3(0.0f);
            // If NextFloat gives values in [0,1), the divisor is 0.2 to 1.0, so the lifetime is 16
            // to 80 ticks; 0.5 gives 16/0.6, which is 26.
            particleMaxAge = (int)(16.0f / (this.rand.NextFloat() * 0.8f + 0.2f));

            brightness = new vec2(0.96875f);
        }

        /// <summary>
        /// Обновление
        /// </summary>
        public override void Update()
        {
            LastTickPos = PositionPrev = Position;
            if (particleAge++ >= particleMaxAge) SetDead();

            // Roughly one tick in four advances the frame.
            if (this.rand.Next(4) == 0)
            {
                int frame = textureUV.x;
                if (frame < 7)
                {
                    // Frames 0 and 1 raise green and blue, lightening the spark.
                    if (frame < 2)
                    {
                        color.y += 0.1f;
                        color.z += 0.2f;
                    }
                    else
                    {
                        color.x = color.y = color.z = rand.NextFloat() * 0.5f;
                        begin = false;
                    }
                    // Shrinking stops once the frame reaches 7.
                    particleScale *= 0.9f;
                    frame++;
                }
                textureUV = new vec2i(frame, textureUV.y);
            }
        }

        public override vec2 GetBrightnessForRender()
        {
            if (begin)
            {
                return brightness;
            }

            return base.GetBrightnessForRender();
        }
    }
}
