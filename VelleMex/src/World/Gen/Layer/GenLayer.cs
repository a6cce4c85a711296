namespace VelleMex.World.Gen.Layer
{
    /// <summary>
    /// Biomes of 64 x 64 block cells, chosen from the seed
    /// </summary>
    public class GenLayer
    {
        public const int CELL = 64;

        private readonly long seed;

        public GenLayer(long seed) => this.seed = seed;

        /// <summary>
        /// Biome ids of the w x h area, row by row along z
        /// </summary>
        public int[] GetInts(int x, int z, int w, int h)
        {
            int[] ints = new int[w * h];
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    ints[j * w + i] = GetCell((x + i) >> 6, (z + j) >> 6);
                }
            }
            return ints;
        }

        /// <summary>
        /// Biome of a cell: 10% sea, 50% plain, 40% mountains
        /// </summary>
        public int GetCell(int cellX, int cellZ)
        {
            long h = (seed ^ cellX * 73856093L ^ cellZ * 19349663L) * 6364136223846793005L;
            int r = (int)((ulong)h >> 40) % 100;
            return r < 10 ? 0 : r < 60 ? 2 : 10;
        }
    }
}
