/*
 * Holds the world seed, fixed when the world is created.
 */
namespace VelleMex.World
{
    public class WorldInfo
    {
        public long Seed { get; }

        public WorldInfo(long seed) => Seed = seed;
    }
}
