namespace VelleMex.World
{
    /// <summary>
    /// Данные мира
    /// </summary>
    public class WorldInfo
    {
        public long Seed { get; }

        public WorldInfo(long seed) => Seed = seed;
    }
}
