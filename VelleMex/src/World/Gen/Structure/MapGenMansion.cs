/*
 * Chooses two mansion sites per world on the chunk grid and builds them. Candidate chunks come
 * from a grid of 4×4-chunk cells with one seeded pick per cell, kept only when that chunk and the
 * centres of its four neighbouring chunks are plains and a mountain lies 32 blocks away on one
 * side, which sets the facing. InitList keeps two candidates, the one farthest from a fixed point
 * and the one farthest from that, and only those two positions pass CanSpawnStructureAtCoords and
 * StructureStart. StructureStart measures terrain heights around the site, builds the mansion with
 * StructureBase and StructureBuildings, and imports it into the chunk being generated.
 */
using VelleMex.Glm;
using VelleMex.NBT;
using System;
using System.Collections.Generic;
using VelleMex.World.Chunk;
using VelleMex.World.Gen.Layer;
using VelleMex.World.Biome;
using VelleMex.Util;

namespace VelleMex.World.Gen.Structure
{
    public class MapGenMansion : MapGenStructure
    {
        /// <summary>
        /// Позиция первого особняка
        /// </summary>
        private StructureBase.Location mansion1;
        /// <summary>
        /// Позиция второго особняка
        /// </summary>
        private StructureBase.Location mansion2;

        /// <summary>
        /// Cell size in chunks; each cell yields at most one candidate.
        /// </summary>
        private readonly int step = 4;
        /// <summary>
        /// Narrows the in-cell offset to rand.Next(step - bias), i.e. rand.Next(3).
        /// </summary>
        private readonly int bias = 1;
        public MapGenMansion(WorldBase worldIn, ChunkProviderGenerateBase chunkProvider, long seed) : base(worldIn, chunkProvider, seed)
        {
            range = 4;
        }

        public override void InitLoading(GenLayer genLayerBiome)
        {
            // Both InitLoading overloads delegate to InitLoading4096.
            InitLoading4096(genLayerBiome);
        }

        public override void InitLoading()
        {
            InitLoading4096();
        }

        protected override void InitList(List<StructureBase.Location> list)
        {
            // Fewer than two candidates throws, with a message asking to recreate the world with
            // another seed.
            if (list.Count < 2)
            {
                throw new Exception("На карте нет особняка, повторите мир с другим сидом!");
            }
            // mansion1 becomes the candidate farthest from the fixed point (-25, 44); on ties the
            // first one found stays.
            vec2i point = new vec2i(-25, 44);
            var dist = 0.0f;
            for (int i = 0; i < list.Count; i++)
            {
                var nowDist = glm.distance(point, list[i].pos);
                if (nowDist > dist)
                {
                    dist = nowDist;
                    mansion1 = list[i];
                }
            }
            // Starting at 1 excludes mansion1 itself at distance 0 and anything within one unit,
            // so mansion2 is the candidate farthest from mansion1.
            dist = 1.0f;
            for (int i = 0; i < list.Count; i++)
            {
                var nowDist = glm.distance(mansion1.pos, list[i].pos);
                if (nowDist > dist)
                {
                    dist = nowDist;
                    mansion2 = list[i];
                }
            }
        }

        protected override void StructureStart(int beginX, int beginZ, int chunkX, int chunkZ, ChunkBase chunk)
        {
            StructureBase.Direction dir;
            // Only the two chosen origin chunks build anything; every other position returns here.
            if (mansion1.pos.Equals(new vec2i(beginX, beginZ)))
            {
                dir = mansion1.direction;
            }
            else if (mansion2.pos.Equals(new vec2i(beginX, beginZ)))
            {
                dir = mansion2.direction;
            }
            else
            {
                return;
            }

            // The facing shifts a height probe 8 blocks: Turn0 to +z, Turn180 to -z, Turn90 to +x,
            // Turn270 to -x, which for Turn90 points away from the mountain InitCheck found at -x.
            int xp = 0;
            int zp = 0;
            if (dir == StructureBase.Direction.Turn0)
            {
                zp = 8;
            }
            else if (dir == StructureBase.Direction.Turn180)
            {
                zp = -8;
            }
            else if (dir == StructureBase.Direction.Turn90)
            {
                xp = 8;
            }
            else if (dir == StructureBase.Direction.Turn270)
            {
                xp = -8;
            }
            // Turns chunk coordinates into the block at the chunk centre, e.g. beginX 3 gives x
            // 56.
            int x = (beginX << 4) + 8;
            int z = (beginZ << 4) + 8;

            // Ground level y is the .y component of a 1×1 height query at the probe column.
            int y = chunkProvider.GetGenHeightMinMax(x + xp, z + zp, 1, 1).y;
            
            // A 19×19 window from x-9 to x+9 around the centre; GenMansion receives y - hc.x and
            // hc.y - y, the distances from y to the window's two height values.
            var hc = chunkProvider.GetGenHeightMinMax(x - 9, z - 9, 19, 19);

            StructureBase.Begin(x, y, z, dir);
            StructureBuildings.GenMansion(y - hc.x, hc.y - y, rand);

            // The mansion is anchored at its origin chunk, while ImportWorld receives the chunk
            // now being generated.
            StructureBase.ImportWorld(chunkX, chunkZ, chunk);
        }

        protected override bool CanSpawnStructureAtCoords(int rangeX, int rangeZ)
        {
            return mansion1.pos.Equals(new vec2i(rangeX, rangeZ)) || mansion2.pos.Equals(new vec2i(rangeX, rangeZ));
        }

        public bool Debug(GenLayer genLayerBiome, int rangeX, int rangeZ)
        {
            // Same test as CanSpawnStructureAtCoords; genLayerBiome is not read.
            return mansion1.pos.Equals(new vec2i(rangeX, rangeZ)) || mansion2.pos.Equals(new vec2i(rangeX, rangeZ));
        }

        protected override int InitCheck(int rangeX, int rangeZ)
        {
            int xorg = rangeX;
            int zorg = rangeZ;
            // Shifting negatives by step - 1 turns truncating division into floor division: rangeX
            // -1 gives (-1 - 3) / 4 = -1, so chunks -4 to -1 share cell -1 instead of joining cell
            // 0.
            if (rangeX < 0)
            {
                xorg -= step - 1;
            }
            if (rangeZ < 0)
            {
                zorg -= step - 1;
            }
            int xres = xorg / step;
            int zres = zorg / step;
            // Seeded from the cell coordinates, a fixed constant and the world seed.
            var rand = SetRandomSeed(xres, zres, 10387312L, seed);
            xres *= step;
            zres *= step;
            xres += rand.Next(step - bias);
            zres += rand.Next(step - bias);
            // Only the one picked chunk in each cell goes on to the biome checks.
            if (rangeX == xres && rangeZ == zres)
            {
                rangeX *= 16;
                rangeZ *= 16;
                // Plains are required at the chunk centre and 16 blocks out in each of the four
                // directions.
                if (chunkProvider.GetBiome(rangeX + 8, rangeZ + 8) == EnumBiome.Plain
                    && chunkProvider.GetBiome(rangeX - 8, rangeZ + 8) == EnumBiome.Plain
                    && chunkProvider.GetBiome(rangeX + 24, rangeZ + 8) == EnumBiome.Plain
                    && chunkProvider.GetBiome(rangeX + 8, rangeZ - 8) == EnumBiome.Plain
                    && chunkProvider.GetBiome(rangeX + 8, rangeZ + 24) == EnumBiome.Plain)
                {
                    // Mountains are sought 32 blocks from the centre in the order -x, +x, -z, +z,
                    // and the first hit sets the facing; plains with no mountain near are
                    // rejected.
                    if (chunkProvider.GetBiome(rangeX - 24, rangeZ + 8) == EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn90;
                    }
                    else if (chunkProvider.GetBiome(rangeX + 40, rangeZ + 8) == EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn270;
                    }
                    else if (chunkProvider.GetBiome(rangeX + 8, rangeZ - 24) == EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn0;
                    }
                    else if (chunkProvider.GetBiome(rangeX + 8, rangeZ + 40) == EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn180;
                    }
                }
            }
            // -1 marks a chunk that holds no candidate.
            return -1;
        }

        /// <summary>
        /// Same rules as InitCheck, reading the biome layer directly.
        /// </summary>
        protected override int InitCheckDebug(GenLayer genLayerBiome, int rangeX, int rangeZ)
        {
            int xorg = rangeX;
            int zorg = rangeZ;
            if (rangeX < 0)
            {
                xorg -= step - 1;
            }
            if (rangeZ < 0)
            {
                zorg -= step - 1;
            }
            int xres = xorg / step;
            int zres = zorg / step;
            var rand = SetRandomSeed(xres, zres, 10387312L, seed);
            xres *= step;
            zres *= step;
            xres += rand.Next(step - bias);
            zres += rand.Next(step - bias);
            if (rangeX == xres && rangeZ == zres)
            {
                rangeX *= 16;
                rangeZ *= 16;
                // Each point reads one biome value from the layer and compares it with the enum's
                // integer value.
                if (genLayerBiome.GetInts(rangeX + 8, rangeZ + 8, 1, 1)[0] == (int)EnumBiome.Plain
                    && genLayerBiome.GetInts(rangeX - 8, rangeZ + 8, 1, 1)[0] == (int)EnumBiome.Plain
                    && genLayerBiome.GetInts(rangeX + 24, rangeZ + 8, 1, 1)[0] == (int)EnumBiome.Plain
                    && genLayerBiome.GetInts(rangeX + 8, rangeZ - 8, 1, 1)[0] == (int)EnumBiome.Plain
                    && genLayerBiome.GetInts(rangeX + 8, rangeZ + 24, 1, 1)[0] == (int)EnumBiome.Plain)
                {
                    if (genLayerBiome.GetInts(rangeX - 24, rangeZ + 8, 1, 1)[0] == (int)EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn90;
                    }
                    else if (genLayerBiome.GetInts(rangeX + 40, rangeZ + 8, 1, 1)[0] == (int)EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn270;
                    }
                    else if (genLayerBiome.GetInts(rangeX + 8, rangeZ - 24, 1, 1)[0] == (int)EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn0;
                    }
                    else if (genLayerBiome.GetInts(rangeX + 8, rangeZ + 40, 1, 1)[0] == (int)EnumBiome.Mountains)
                    {
                        return (int)StructureBase.Direction.Turn180;
                    }
                }
            }
            return -1;
        }
    }
}
