/*
 * Drives the poacher's behaviour in a fresh flat world with one poacher at (0.5, 0.5) per test.
 * Player spawns a server player further along z, holding a musket unless held is null. TickUntil
 * advances the world until a condition holds or the tick budget runs out. The tests cover
 * aggression and calming, warnings, target choice, the AI task scheduler, box and item handling,
 * doors, cloth shedding and saving.
 */
using System.Linq;
using VelleMex.Entity;
using VelleMex.Entity.AI;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Inventory;
using VelleMex.Item;
using VelleMex.NBT;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;
using Xunit;
using static VelleMex.Tests.TestWorld;

namespace VelleMex.Tests
{
    public class PoacherTests
    {
        private readonly WorldServer world = Flat();
        private readonly EntityPoacher poacher;

        public PoacherTests() => poacher = Spawn(world, new EntityPoacher(world), 0.5f, 0.5f);

        private EntityPlayerServer Player(float z, EnumItem? held = EnumItem.Musket)
        {
            var player = Spawn(world, new EntityPlayerServer(world), 0.5f, z);
            if (held != null) player.Inventory.SetCurrentItem(Stack(held.Value));
            return player;
        }

        private bool TickUntil(System.Func<bool> done, int ticks = 400)
        {
            // The condition is checked before each tick and once more at the end, so a condition
            // that is already true costs no ticks and the result can be asserted directly.
            for (int i = 0; i < ticks && !done(); i++) world.Tick();
            return done();
        }

        private class Ghost : EntityPlayerServer
        {
            public Ghost(WorldServer world) : base(world) { }
            public override bool IsInvisible() => true;
        }

        [Fact]
        public void ArmedPlayerMakesItShootThenItCalmsWhenPlayerIsGone()
        {
            // An armed player nine blocks away draws a shot, and the aggressive poacher holds its
            // slot 3 stack. Within 20 ticks of the player dying, it calms and holds slot 2 again.
            var player = Player(9.5f);
            Assert.True(TickUntil(() => world.LoadedEntityList.Values.OfType<EntityPiece>().Any()));
            Assert.True(poacher.Aggressive());
            Assert.Same(poacher.Inventory.GetStackInSlot(3), poacher.Inventory.GetCurrentItem());
            player.SetDead();
            Assert.True(TickUntil(() => !poacher.Aggressive(), 20));
            Assert.Same(poacher.Inventory.GetStackInSlot(2), poacher.Inventory.GetCurrentItem());
        }

        [Fact]
        public void EmptyHandedPlayerFarFromHomeIsOnlyWarned()
        {
            // Fourteen blocks away and unarmed, the player only hears the warning; the poacher
            // neither turns aggressive nor takes a target.
            var player = Player(14.5f, null);
            Assert.True(TickUntil(() => player.Packets.Contains("Sound MobPoacherDontTouchMe 1"), 200));
            Assert.False(poacher.Aggressive());
            Assert.Null(poacher.GetAttackTarget());
        }

        [Fact]
        public void ScanTargetsNearestVisibleDamageablePlayer()
        {
            var scan = new EntityAIAggressivedPoacher(poacher, 1f);
            // By distance: an invisible Ghost at 2.5, a player with damage disabled at 3.5, the
            // expected target at 5.5, and another at 7.5. ShouldExecute must pass over the first
            // two and choose the nearest remaining player.
            Spawn(world, new Ghost(world), 0.5f, 2.5f).Inventory.SetCurrentItem(Stack(EnumItem.Shot));
            Player(3.5f).DisableDamage = true;
            var target = Player(5.5f);
            Player(7.5f);
            Assert.True(scan.ShouldExecute());
            Assert.Same(target, poacher.GetAttackTarget());
        }

        [Fact]
        public void TasksRunByPriorityAndMutexBits()
        {
            // low (priority 2) and free (priority 3) both run at first. high then comes in at
            // priority 1 and shares mutex bit 1 with low, so low is reset and stops updating. free
            // shares no bit, so it keeps running and reaches an update count of 2.
            var tasks = new EntityAITasks();
            var low = new Fake(1);
            var high = new Fake(1);
            var free = new Fake(0);
            tasks.AddTask(2, low);
            tasks.AddTask(3, free);
            tasks.OnUpdateTasks();
            Assert.Equal((1, 1, 0), (low.updated, free.updated, low.reset));
            tasks.AddTask(1, high);
            tasks.OnUpdateTasks();
            Assert.Equal((1, 1, 2, 1), (high.updated, low.reset, free.updated, low.updated));
        }

        private class Fake : EntityAIBase
        {
            public int updated, reset;
            /// <summary>
            /// Every Fake always wants to run and counts its updates and resets, so only the
            /// scheduler's choices change the counters.
            /// </summary>
            public Fake(int bits) => SetMutexBits(bits);
            public override bool ShouldExecute() => true;
            public override void UpdateTask() => updated++;
            public override void ResetTask() => reset++;
        }

        [Fact]
        public void BoxIsWornFromRestockedOrRobbedWithItsSound()
        {
            // The player stays 30 blocks away, close enough to receive each sound the box handling
            // sends.
            var player = Player(30.5f, null);
            var box = new VelleMex.TileEntity.List.TileEntityStorage();
            poacher.Inventory.SetClothInventory(3, null);
            // First case: with its jacket slot empty, the poacher takes the jacket from box slot 7
            // and keeps its wear of 7.
            box.SetStackInSlot(7, Stack(EnumItem.JacketLeather, 1, 7));
            poacher.Box(world, box);
            Assert.Null(box.GetStackInSlot(7));
            Assert.Equal("JacketLeather x1 wear 7", poacher.Inventory.GetClothInventory(3).ToString());
            Assert.Equal("Sound MobPoacherInteresting 1", player.Packets.Last());

            box = new VelleMex.TileEntity.List.TileEntityStorage();
            poacher.Inventory.SetClothInventory(1, null);
            // Second case: with the cap slot empty and the box empty, the box gains a CapLeather
            // with wear between 190 and 489.
            poacher.Box(world, box);
            Assert.Equal(EnumItem.CapLeather, box.GetStackInSlot(0).Item.EItem);
            Assert.InRange(box.GetStackInSlot(0).ItemDamage, 190, 489);
            Assert.Equal("Sound MobPoacherChicken 1", player.Packets.Last());

            box = new VelleMex.TileEntity.List.TileEntityStorage();
            box.SetStackInSlot(2, Stack(EnumItem.Leather, 3, 0));
            box.SetStackInSlot(6, Stack(EnumItem.Shot, 9, 0));
            // Third case: after the player moves to 10 blocks away, all eight box slots end empty.
            player.SetPosition(new vec3(0.5f, 100, 10.5f));
            poacher.Box(world, box);
            Assert.All(Enumerable.Range(0, 8), i => Assert.Null(box.GetStackInSlot(i)));
            Assert.Equal("Sound MobPoacherDestroy 1", player.Packets.Last());
        }

        [Fact]
        public void FindsBoxNearAndChecksIt()
        {
            world.SetBlockState(new BlockPos(3, 100, 0), new BlockState(EnumBlock.Box));
            var box = world.GetTileEntity(new BlockPos(3, 100, 0));
            poacher.Inventory.SetClothInventory(7, null);
            box.SetStackInSlot(5, Stack(EnumItem.TrousersLeather));
            // Within 2000 ticks the poacher must find the box three blocks away and take the
            // trousers into its empty slot 7.
            Assert.True(TickUntil(() => box.GetStackInSlot(5) == null, 2000));
            Assert.NotNull(poacher.Inventory.GetClothInventory(7));
        }

        [Fact]
        public void PicksUpItemNearAndWearsIt()
        {
            poacher.Inventory.SetClothInventory(3, null);
            // The poacher must pick up that very jacket stack and wear it; the EntityItem dies on
            // pickup.
            var item = Spawn(world, new EntityItem(world, new vec3(), Stack(EnumItem.JacketLeather)), 3.5f, 0.5f);
            Assert.True(TickUntil(() => item.IsDead, 200));
            Assert.Same(item.GetEntityItemStack(), poacher.Inventory.GetClothInventory(3));
        }

        [Fact]
        public void OpensClosedDoorOnItsPath()
        {
            // Builds a stone wall at x = 3, three blocks high from z -5 to 5, with a two-block
            // door at z = 0. The only way through to x = 6.5 is the door.
            for (int z = -5; z <= 5; z++)
                for (int y = 100; y < 103; y++)
                    world.SetBlockState(new BlockPos(3, y, z), new BlockState(z == 0 && y < 102 ? EnumBlock.Door : EnumBlock.Stone));
            Assert.True(poacher.GetNavigator().TryMoveToXYZ(6.5f, 100, 0.5f, 1f, false));
            world.Tick();
            Assert.True(TickUntil(() => poacher.Position.x > poacher.PositionPrev.x, 20));
            // Bit 0 of the lower door block's met must become set, and the upper block must
            // follow.
            Assert.True(TickUntil(() => (world.GetBlockState(new BlockPos(3, 100, 0)).met & 1) == 1, 100));
            Assert.Equal(1, world.GetBlockState(new BlockPos(3, 101, 0)).met & 1);
        }

        [Fact]
        public void ShedsClothBelowHalfHealth()
        {
            // 30 damage must leave health between 45 and 46 after a tick, drop exactly one cloth
            // item, and leave four of cloth slots 1 to 7 filled.
            poacher.AttackEntityFrom(EnumDamageSource.Attack, 30f, null, EnumBodyDamage.Other);
            world.Tick();
            Assert.InRange(poacher.GetHealth(), 45f, 46f);
            var dropped = world.LoadedEntityList.Values.OfType<EntityItem>().Single().GetEntityItemStack();
            Assert.True(dropped.Item.IsCloth());
            Assert.Equal(4, Enumerable.Range(1, 7).Count(i => poacher.Inventory.GetClothInventory(i) != null));
        }

        [Fact]
        public void SavedPoacherLoadsWithInventoryAndCalm()
        {
            // Saved while aggressive, the loaded poacher must be calm, at the same position and
            // holding the slot 2 stack, with slots 1 to 15 matching by text.
            var player = Player(5.5f);
            Assert.True(TickUntil(() => poacher.Aggressive()));
            var nbt = new TagCompound();
            poacher.WriteEntityToNBT(nbt);
            var loaded = new EntityPoacher(world);
            loaded.ReadEntityFromNBT(nbt);
            Assert.False(loaded.Aggressive());
            Assert.Equal(poacher.Position, loaded.Position);
            Assert.Equal(poacher.Inventory.GetStackInSlot(2).ToString(), loaded.Inventory.GetCurrentItem().ToString());
            Assert.Equal(Enumerable.Range(1, 15).Select(i => poacher.Inventory.GetStackInSlot(i)?.ToString()),
                Enumerable.Range(1, 15).Select(i => loaded.Inventory.GetStackInSlot(i)?.ToString()));
        }
    }
}
