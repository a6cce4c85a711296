/*
 * Builds terrain for a chunk from the biome layer. Each biome cell has a fixed height: 50 for Sea,
 * 66 for Plain and 96 for anything else. GetHeight blends the four nearest cell centres
 * bilinearly. Generate fills each column with stone, dirt and a turf top up to that height, adds
 * water up to sea level, and then hands the chunk to the mansion generator. GenLayerBiome is
 * assigned before the mansion generator is built with this provider.
 */
using VelleMex.Glm;
using VelleMex.World.Biome;
using VelleMex.World.Block;
using VelleMex.World.Chunk;
using VelleMex.World.Gen.Layer;
using VelleMex.World.Gen.Structure;

namespace VelleMex.World.Gen
{
    /// <summary>
    /// Terrain by biomes, then the structures
    /// </summary>
    public class ChunkProviderGenerateBase
    {
        public const int SEA_LEVEL = 62;

        public GenLayer GenLayerBiome { get; }
        public MapGenMansion Mansion { get; }

        public ChunkProviderGenerateBase(WorldBase world, long seed)
        {
            GenLayerBiome = new GenLayer(seed);
            Mansion = new MapGenMansion(world, this, seed);
            Mansion.InitLoading();
        }

        public EnumBiome GetBiome(int x, int z) => (EnumBiome)GenLayerBiome.GetInts(x, z, 1, 1)[0];

        /// <summary>
        /// Height of the first air block above ground, smooth between biome cell centres
        /// </summary>
        public int GetHeight(int x, int z)
        {
            // Shifting by half a cell puts u on a whole number at a cell centre, where the height
            // equals that cell's height exactly.
            float u = (x - GenLayer.CELL / 2) / (float)GenLayer.CELL;
            float v = (z - GenLayer.CELL / 2) / (float)GenLayer.CELL;
            int cx = Mth.Floor(u);
            int cz = Mth.Floor(v);
            u -= cx;
            v -= cz;
            // Blends along x, then along z: a quarter of the way from a Sea cell (50) to a Plain
            // cell (66) gives 50·0.75 + 66·0.25 = 54.
            float h0 = CellHeight(cx, cz) * (1 - u) + CellHeight(cx + 1, cz) * u;
            float h1 = CellHeight(cx, cz + 1) * (1 - u) + CellHeight(cx + 1, cz + 1) * u;
            // The cast truncates toward zero.
            return (int)(h0 * (1 - v) + h1 * v);
        }

        private int CellHeight(int cellX, int cellZ)
        {
            int biome = GenLayerBiome.GetCell(cellX, cellZ);
            return biome == (int)EnumBiome.Sea ? 50 : biome == (int)EnumBiome.Plain ? 66 : 96;
        }

        /// <summary>
        /// Lowest (x) and highest (y) height of the area
        /// </summary>
        public vec2i GetGenHeightMinMax(int x, int z, int w, int h)
        {
            // Starts reversed, so a zero width or height returns (int.MaxValue, int.MinValue).
            vec2i minMax = new vec2i(int.MaxValue, int.MinValue);
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    int height = GetHeight(x + i, z + j);
                    if (height < minMax.x) minMax.x = height;
                    if (height > minMax.y) minMax.y = height;
                }
            }
            return minMax;
        }

        public void Generate(ChunkBase chunk)
        {
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    // The chunk coordinate times 16, with the local offset in the low four bits;
                    // this also works for negative chunks: chunk -1 with x 5 gives -16 | 5 = -11.
                    int height = GetHeight(chunk.X << 4 | x, chunk.Z << 4 | z);
                    // Runs up to the higher of the ground height and sea level 62, so low columns
                    // get water above the turf.
                    for (int y = 0; y < height || y < SEA_LEVEL; y++)
                    {
                        // Height 66 gives stone at 0-61, dirt at 62-64 and turf at 65; height 50
                        // gives turf at 49 and water at 50-61.
                        EnumBlock block = y >= height ? EnumBlock.Water : y < height - 4 ? EnumBlock.Stone
                            : y < height - 1 ? EnumBlock.Dirt : EnumBlock.Turf;
                        chunk.SetBlockState(x, y, z, new BlockState(block));
                    }
                }
            }
            // Runs once all 256 columns of this chunk are filled.
            Mansion.Generate(chunk);
        }
    }
}
