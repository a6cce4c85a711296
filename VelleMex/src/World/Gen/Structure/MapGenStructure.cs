/*
 * Finds structure start chunks and builds structures one chunk at a time. InitLoading4096 tests
 * every chunk of a 256 x 256 chunk square around the origin and hands the sites to InitList.
 * Generate, given a chunk, asks CanSpawnStructureAtCoords about every chunk within range and calls
 * StructureStart for each hit. The shared rand is reseeded from the start chunk before each
 * StructureStart, so every chunk a structure touches draws the same numbers and builds matching
 * parts.
 */
using System;
using System.Collections.Generic;
using VelleMex.Glm;
using VelleMex.Util;
using VelleMex.World.Chunk;
using VelleMex.World.Gen.Layer;

namespace VelleMex.World.Gen.Structure
{
    /// <summary>
    /// Structure sites are found once in the 4096-block area and built as chunks generate
    /// </summary>
    public abstract class MapGenStructure
    {
        /// <summary>
        /// How many chunks from its start chunk a structure reaches
        /// </summary>
        protected int range = 8;
        /// <summary>
        /// Reseeded by Generate right before each StructureStart call, so its sequence depends on
        /// the start chunk and the seed, not on the chunk being built.
        /// </summary>
        protected Rand rand;
        protected readonly long seed;
        protected readonly WorldBase world;
        protected readonly ChunkProviderGenerateBase chunkProvider;

        protected MapGenStructure(WorldBase worldIn, ChunkProviderGenerateBase chunkProvider, long seed)
        {
            world = worldIn;
            this.chunkProvider = chunkProvider;
            this.seed = seed;
        }

        public abstract void InitLoading();

        public abstract void InitLoading(GenLayer genLayerBiome);

        protected abstract void InitList(List<StructureBase.Location> list);

        protected abstract int InitCheck(int rangeX, int rangeZ);

        protected abstract int InitCheckDebug(GenLayer genLayerBiome, int rangeX, int rangeZ);

        protected abstract bool CanSpawnStructureAtCoords(int rangeX, int rangeZ);

        protected abstract void StructureStart(int beginX, int beginZ, int chunkX, int chunkZ, ChunkBase chunk);

        protected void InitLoading4096() => InitList(Find(InitCheck));

        protected void InitLoading4096(GenLayer genLayerBiome) => InitList(Find((x, z) => InitCheckDebug(genLayerBiome, x, z)));

        /// <summary>
        /// Checks every chunk of the 4096-block area around the origin
        /// </summary>
        private List<StructureBase.Location> Find(Func<int, int, int> check)
        {
            var list = new List<StructureBase.Location>();
            // x and z run from -128 to 127, which is 256 chunks of 16 blocks. A check result of 0
            // or more marks a site and also serves as its direction; a negative result means no
            // site.
            for (int x = -128; x < 128; x++)
            {
                for (int z = -128; z < 128; z++)
                {
                    int direction = check(x, z);
                    if (direction >= 0)
                    {
                        list.Add(new StructureBase.Location { pos = new vec2i(x, z), direction = (StructureBase.Direction)direction });
                    }
                }
            }
            return list;
        }

        public Rand SetRandomSeed(int x, int z, long salt, long seed)
        {
            // Mixes seed, salt and chunk coordinates with multiply-add steps, which wrap in the
            // default unchecked context. It then XORs the high 32 bits into the low ones, since >>
            // binds tighter than ^, and the int cast keeps the low 32. Equal inputs therefore
            // always give the same Rand.
            long h = (seed * 6364136223846793005L + salt) * 31 + x;
            h = h * 6364136223846793005L + z;
            return new Rand((int)(h ^ h >> 32));
        }

        /// <summary>
        /// Builds in the chunk the parts of structures whose start chunk is within range
        /// </summary>
        public void Generate(ChunkBase chunk)
        {
            // With range 8 this scans 17 x 17 start chunks; for example, chunk (5, 5) checks x and
            // z from -3 to 13.
            for (int x = chunk.X - range; x <= chunk.X + range; x++)
            {
                for (int z = chunk.Z - range; z <= chunk.Z + range; z++)
                {
                    if (CanSpawnStructureAtCoords(x, z))
                    {
                        rand = SetRandomSeed(x, z, 8312547L, seed);
                        StructureStart(x, z, chunk.X, chunk.Z, chunk);
                    }
                }
            }
        }
    }
}
