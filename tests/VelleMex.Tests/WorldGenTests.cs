/*
 * Tests how mansion sites are chosen and how one mansion is built. A Probe subclass exposes
 * MapGenMansion's protected checks using the world's own generator and seed. Sites scans a chunk
 * grid with the generator's Mansion.Debug to find the sites the world chose. The tests compare
 * that choice with a farthest-point rule, check the error raised when there are too few locations,
 * and inspect the blocks of one built mansion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleMex.Glm;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Biome;
using VelleMex.World.Block;
using VelleMex.World.Gen.Structure;
using Xunit;

namespace VelleMex.Tests
{
    public class WorldGenTests
    {
        private class Probe : MapGenMansion
        {
            public Probe(WorldServer world) : base(world, world.ChunkPr.ChunkGenerate, world.Info.Seed) { }
            /// <summary>
            /// A negative result marks a chunk that cannot hold a mansion; otherwise the value is
            /// used as a front direction index 0..3.
            /// </summary>
            public int Check(int x, int z) => InitCheck(x, z);
            public void List(List<StructureBase.Location> list) => InitList(list);
        }

        /// <summary>
        /// Chunk coordinates -128..127 on both axes, with x outer and z inner; the query is
        /// evaluated again on each use.
        /// </summary>
        private static readonly IEnumerable<vec2i> grid = from x in Enumerable.Range(-128, 256) from z in Enumerable.Range(-128, 256) select new vec2i(x, z);

        private static List<vec2i> Sites(WorldServer world)
        {
            var gen = world.ChunkPr.ChunkGenerate;
            return grid.Where(c => gen.Mansion.Debug(gen.GenLayerBiome, c.x, c.y)).ToList();
        }

        [Fact]
        public void TwoSitesAreFarthestFromPointThenFromFirst()
        {
            var world = TestWorld.Flat(11);
            var probe = new Probe(world);
            // The first site is the candidate farthest from (-25, 44), and the second is the
            // candidate farthest from the first; on ties the earlier grid cell wins, because
            // OrderByDescending is stable.
            var candidates = grid.Where(c => probe.Check(c.x, c.y) >= 0).ToList();
            var first = candidates.OrderByDescending(c => glm.distance(new vec2i(-25, 44), c)).First();
            var second = candidates.OrderByDescending(c => glm.distance(first, c)).First();
            // Sites keeps grid order, x then z, so the expected pair is sorted the same way.
            Assert.Equal(new[] { first, second }.OrderBy(c => c.x).ThenBy(c => c.y), Sites(world));
        }

        [Fact]
        public void FewerThanTwoSitesStopWithMessage()
        {
            var probe = new Probe(TestWorld.Flat(11));
            // One location is below the two that are needed, so InitList must throw.
            var e = Assert.Throws<Exception>(() => probe.List(new List<StructureBase.Location> { new StructureBase.Location() }));
            Assert.Equal("На карте нет особняка, повторите мир с другим сидом!", e.Message);
        }

        [Fact]
        public void MansionIsOneHouseAcrossChunksWithDoorAwayFromMountain()
        {
            // Seed 13 turns this mansion by Turn270, its door to the west.
            var world = TestWorld.Flat(13);
            var site = Sites(world)[0];
            int dir = new Probe(world).Check(site.x, site.y);
            // Loading the site chunk and its eight neighbours lets the 48 x 48 block scan below
            // read generated blocks.
            for (int x = -1; x <= 1; x++)
                for (int z = -1; z <= 1; z++)
                    world.ChunkPr.LoadChunk(site.x + x, site.y + z);
            var found = new List<(EnumBlock block, BlockPos pos)>();
            for (int x = site.x * 16 - 16; x < site.x * 16 + 32; x++)
                for (int z = site.y * 16 - 16; z < site.y * 16 + 32; z++)
                    for (int y = 0; y < 128; y++)
                    {
                        var block = (EnumBlock)world.GetBlockState(new BlockPos(x, y, z)).id;
                        // Block ids from Door onward are only expected from the mansion.
                        if (block >= EnumBlock.Door) found.Add((block, new BlockPos(x, y, z)));
                    }
            // Both sides are sorted, so the order in which blocks are found does not matter.
            Assert.Equal(new[] { EnumBlock.Door, EnumBlock.Door, EnumBlock.Torch, EnumBlock.Furnace, EnumBlock.Box }.OrderBy(b => b), found.Select(f => f.block).OrderBy(b => b));
            var door = found.First(f => f.block == EnumBlock.Door).pos;
            // dir picks the front: 0 is +z, 1 is +x, 2 is -z and 3 is -x.
            var front = new[] { new vec2i(0, 1), new vec2i(1, 0), new vec2i(0, -1), new vec2i(-1, 0) }[dir];
            // Block centre of the chunk; for example, site (2, -1) gives cx 40 and cz -8.
            int cx = site.x * 16 + 8, cz = site.y * 16 + 8;
            Assert.Equal(new vec2i(cx + front.x * 6, cz + front.y * 6), new vec2i(door.X, door.Z));
            // The point 32 blocks behind the centre must be mountains, so the door faces away from
            // them.
            Assert.Equal(EnumBiome.Mountains, world.ChunkPr.ChunkGenerate.GetBiome(cx - front.x * 32, cz - front.y * 32));
            // The foundation under the whole 19 x 19 area reaches into the neighbouring chunks.
            for (int x = cx - 9; x <= cx + 9; x++)
                for (int z = cz - 9; z <= cz + 9; z++)
                    Assert.Equal((int)EnumBlock.Stone, world.GetBlockState(new BlockPos(x, door.Y - 1, z)).id);
            // Chunks -2..2 around the origin must contain no block from Door onward.
            for (int x = -32; x < 48; x++)
                for (int z = -32; z < 48; z++)
                    for (int y = 0; y < 128; y++)
                        Assert.True(world.GetBlockState(new BlockPos(x, y, z)).id < (int)EnumBlock.Door);
        }
    }
}
