/*
 * Runs a spark particle fifty times on the flat world and checks that it dies within its random
 * age, keeps its texture frame in 0..7, never moves, and changes its render brightness for good
 * once a frame above 2 is shown.
 */
using NorroVel.Entity.Particle;
using VelleMex.Glm;
using Xunit;

namespace VelleMex.Tests
{
    public class SparkTests
    {
        [Fact]
        public void SparkDiesWithinItsAgeFramesStopAtSevenAndWorldLightFollowsFirstGreyFrame()
        {
            var world = TestWorld.Flat();
            for (int n = 0; n < 50; n++)
            {
                var spark = new EntitySparkFX(world, new vec3(0.5f, 100.5f, 0.5f), new vec3(1f));
                Assert.InRange(spark.particleMaxAge, 16, 80);
                int ticks = 0;
                bool grey = false;
                while (!spark.IsDead)
                {
                    spark.Update();
                    Assert.InRange(++ticks, 1, spark.particleMaxAge + 1);
                    Assert.InRange(spark.textureUV.x, 0, 7);
                    // Once grey is set it stays set, so later frames must keep the second
                    // brightness.
                    grey |= spark.textureUV.x > 2;
                    Assert.Equal(grey ? new vec2(0f, 1f) : new vec2(0.96875f), spark.GetBrightnessForRender());
                }
                Assert.Equal(new vec3(0.5f, 100.5f, 0.5f), spark.Position);
            }
        }
    }
}
