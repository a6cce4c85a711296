/*
 * Checks the human inventory and the musket in a fresh flat world with one server player at (0.5,
 * 0.5), built through the TestWorld helpers Flat, Spawn and Stack. Armour, attack damage, saving,
 * dropping and the musket's load, fire and wear cycle are each asserted through exact numbers or
 * the text packets the player records.
 */
using System.Linq;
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
    public class InventoryMusketTests
    {
        private readonly WorldServer world = Flat();
        private readonly EntityPlayerServer player;

        public InventoryMusketTests() => player = Spawn(world, new EntityPlayerServer(world), 0.5f, 0.5f);

        [Fact]
        public void ArmorCutsOnlyTheFirstFifthOfItsValue()
        {
            var inventory = new InventoryHuman(player);
            Assert.Equal(20f, inventory.ApplyArmorCalculations(EnumBodyDamage.Head, 20f));
            inventory.SetClothInventory(1, Stack(EnumItem.CapLeather));
            // The cap's value of 10 covers a fifth of itself, 2 damage points, and cuts them by
            // 10%: 1.8 + 18 = 19.8. A hit of 1 lies wholly inside that fifth and drops to 0.9.
            Assert.Equal(2f * .9f + 18f, inventory.ApplyArmorCalculations(EnumBodyDamage.Head, 20f), 4);
            Assert.Equal(1f * .9f, inventory.ApplyArmorCalculations(EnumBodyDamage.Head, 1f), 4);
            // With only a cap worn, body and other hits pass unchanged.
            Assert.Equal(20f, inventory.ApplyArmorCalculations(EnumBodyDamage.Body, 20f));
            Assert.Equal(20f, inventory.ApplyArmorCalculations(EnumBodyDamage.Other, 20f));
            inventory.SetClothInventory(3, Stack(EnumItem.JacketLeather));
            inventory.SetClothInventory(7, Stack(EnumItem.TrousersLeather));
            // All clothing: (10 + 20 + 15) / 4 = 11.25.
            Assert.Equal(2.25f * (100f - 11.25f) / 100f + 17.75f, inventory.ApplyArmorCalculations(EnumBodyDamage.All, 20f), 4);
        }

        [Fact]
        public void AttackDamageAddsHeldItemAndFallsInWaterAndRisesInAir()
        {
            player.Inventory.SetCurrentItem(Stack(EnumItem.PickaxeSteel));
            // The water goes in the player's block at y 100 and takes effect after a tick. The
            // pickaxe's 5 becomes 3.75 there, and 5.5 after the move up to y 110.
            world.SetBlockState(new BlockPos(0, 100, 0), new BlockState(EnumBlock.Water));
            world.Tick();
            Assert.Equal(5f * .75f, player.Inventory.GetDamageToAttack(1f), 4);
            player.SetPosition(new vec3(0.5f, 110, 0.5f));
            world.Tick();
            Assert.Equal(5f * 1.1f, player.Inventory.GetDamageToAttack(1f), 4);
        }

        [Fact]
        public void SaveAndLoadKeepSlotsAndCloth()
        {
            var inventory = new InventoryHuman(player);
            inventory.SetCurrentItem(Stack(EnumItem.PickaxeSteel));
            inventory.SetInventorySlotContents(3, Stack(EnumItem.Musket, 1, 7));
            inventory.SetClothInventory(6, Stack(EnumItem.ShoesLeather));
            var nbt = new TagCompound();
            inventory.WriteToNBT(nbt);
            var loaded = new InventoryHuman(player);
            // The extra Shot in slot 5 must be gone after ReadFromNBT, so loading replaces slots
            // rather than merging. The musket's wear of 7 must also survive the round trip.
            loaded.SetInventorySlotContents(5, Stack(EnumItem.Shot));
            loaded.ReadFromNBT(nbt);
            Assert.Equal(inventory.GetMainAndCloth().Select(s => s?.ToString()), loaded.GetMainAndCloth().Select(s => s?.ToString()));
        }

        [Fact]
        public void DropEquipmentDropsClothBelowEightElseHeldItem()
        {
            player.Inventory.SetClothInventory(3, Stack(EnumItem.JacketLeather));
            player.Inventory.SetCurrentItem(Stack(EnumItem.Shot, 5, 0));
            // Slot 3 drops the jacket and 8 drops the held shots. The dropped stacks must equal
            // what the inventory still reports in those places.
            player.Inventory.DropEquipment(3);
            player.Inventory.DropEquipment(8);
            var dropped = world.LoadedEntityList.Values.OfType<EntityItem>().Select(e => e.GetEntityItemStack()).ToList();
            Assert.Equal(new[] { player.Inventory.GetClothInventory(3), player.Inventory.GetCurrentItem() }, dropped);
        }

        [Fact]
        public void MusketLoadsFromChargeFiresThroughArmourAndWears()
        {
            player.Inventory.SetCurrentItem(Stack(EnumItem.Musket));
            player.Inventory.SetInventorySlotContents(1, Stack(EnumItem.Charge, 2, 0));
            player.ItemRightClick();
            // Loading needs ticks after the right click; 32 are enough to turn Musket into
            // MusketLoaded and use one of the two charges.
            for (int i = 0; i < 32; i++) world.Tick();
            Assert.Equal(EnumItem.MusketLoaded, player.Inventory.GetCurrentItem().Item.EItem);
            Assert.Equal(1, player.Inventory.GetStackInSlot(1).Amount);

            var poacher = Spawn(world, new EntityPoacher(world), 0.5f, 6.5f);
            player.ItemLeftClick();
            // Firing spawns the shot as a single EntityPiece at once, and the hit lands during the
            // next tick.
            Assert.Single(world.LoadedEntityList.Values.OfType<EntityPiece>());
            world.Tick();
            Assert.InRange(poacher.GetHealth(), 40.01f, 49.99f);
            Assert.Contains("Sound Explosion 0.25", player.Packets);
            Assert.Contains("Particle Smoke 20 40", player.Packets);
            // One shot unloads the musket and adds one point of wear.
            Assert.Equal("Musket x1 wear 1", player.Inventory.GetCurrentItem().ToString());
        }

        [Fact]
        public void MusketWithoutChargeDoesNotLoadAndBreaksAtMaxDamage()
        {
            player.Inventory.SetCurrentItem(Stack(EnumItem.Musket));
            player.ItemRightClick();
            // With no Charge in the inventory, the musket stays unloaded even after 40 ticks.
            for (int i = 0; i < 40; i++) world.Tick();
            Assert.Equal(EnumItem.Musket, player.Inventory.GetCurrentItem().Item.EItem);
            // At wear 499 one more shot breaks it: the slot empties and the last packet carries
            // slot 0 with an empty item.
            player.Inventory.SetCurrentItem(Stack(EnumItem.MusketLoaded, 1, 499));
            player.ItemLeftClick();
            Assert.Null(player.Inventory.GetCurrentItem());
            Assert.Equal("SetSlot 0 ", player.Packets.Last());
        }
    }
}
