/*
 * Shared setup for the tests: a module initializer runs Client.InitializedAll once before any
 * test, and the helpers build a seeded server world with a stone floor, place entities just above
 * it, and make item stacks from the item cache. Test parallelization is off for the whole
 * assembly, so two tests never run Flat at the same time.
 */
using System.Runtime.CompilerServices;
using NorroVel;
using VelleMex.Entity;
using VelleMex.Glm;
using VelleMex.Item;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelleMex.Tests
{
    static class TestWorld
    {
        [ModuleInitializer]
        internal static void Init() => Client.InitializedAll();

        /// <summary>
        /// A world with a stone floor at y 99 over -24..24 in open air; entities stand at y 100.
        /// </summary>
        public static WorldServer Flat(long seed = 5)
        {
            // Set before the world is built, because the world may read it while constructing.
            MvkStatic.OverviewChunkMaxNet = 2;
            var world = new WorldServer(seed);
            // Both bounds are inclusive, giving 49 x 49 stone blocks.
            for (int x = -24; x <= 24; x++)
                for (int z = -24; z <= 24; z++)
                    world.SetBlockState(new BlockPos(x, 99, z), new BlockState(EnumBlock.Stone));
            return world;
        }

        public static T Spawn<T>(WorldServer world, T entity, float x, float z) where T : EntityBase
        {
            // y 100 is the first air layer above the floor at 99.
            entity.SetPosition(new vec3(x, 100, z));
            world.SpawnEntityInWorld(entity);
            return entity;
        }

        public static ItemStack Stack(EnumItem item, int amount = 1, int damage = 0) => new ItemStack(Items.GetItemCache(item), amount, damage);
    }
}
