// What the game's client and renderer would do with the library: a world from a seed, its two
// mansions, a poacher and a player with a musket, and a spark particle.
using System;
using System.Linq;
using NorroVel;
using NorroVel.Entity.Particle;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Item;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;
using VelleMex.World.Gen;

Client.InitializedAll();
// The first argument, when given, is the seed; otherwise the seed is 2.
long seed = args.Length > 0 ? long.Parse(args[0]) : 2;
// Set before the world is built, since its constructor reads it to preload 5 x 5 chunks.
MvkStatic.OverviewChunkMaxNet = 2;
var world = new WorldServer(seed);
ChunkProviderGenerateBase gen = world.ChunkPr.ChunkGenerate;
// Tests the same 256 x 256 chunk square that Find covers, using the biome layer, and keeps the
// chunk coordinates of every hit.
var sites = (from x in Enumerable.Range(-128, 256) from z in Enumerable.Range(-128, 256)
             where gen.Mansion.Debug(gen.GenLayerBiome, x, z) select new vec2i(x, z)).ToList();
Console.WriteLine("Seed " + seed + ", mansions in chunks " + string.Join(" and ", sites));

// Generate the chunks around the first mansion and find its door, box, torch and furnace.
vec2i site = sites[0];
BlockPos door = null;
// Loading the site chunk and its eight neighbours lets the mansion parts that cross chunk borders
// be generated.
for (int cx = site.x - 1; cx <= site.x + 1; cx++)
    for (int cz = site.y - 1; cz <= site.y + 1; cz++)
        world.ChunkPr.LoadChunk(cx, cz);
// Scans those nine chunks, 48 blocks each way from site * 16 - 16, over y 0 to 127. Because y runs
// upward, the lower door block is found first and gives the floor height.
for (int x = site.x * 16 - 16; x < site.x * 16 + 32; x++)
    for (int z = site.y * 16 - 16; z < site.y * 16 + 32; z++)
        for (int y = 0; y < 128; y++)
        {
            var pos = new BlockPos(x, y, z);
            var block = (EnumBlock)world.GetBlockState(pos).id;
            if (block == EnumBlock.Door && door == null) door = pos;
            if (block == EnumBlock.Door || block == EnumBlock.Box || block == EnumBlock.Torch || block == EnumBlock.Furnace)
                Console.WriteLine("  " + block + " at " + pos);
        }

// A player inside loads a musket from two charges, then fires at a poacher six blocks away.
var centre = new vec3(site.x * 16 + 8.5f, door.Y, site.y * 16 + 8.5f);
// Player and poacher stand three blocks either side of the centre along z, six blocks apart, at
// the door's height.
var player = new EntityPlayerServer(world);
player.SetPosition(centre + new vec3(0, 0, 3));
player.SetRotationHead(glm.pi, 0);
world.SpawnEntityInWorld(player);
player.Inventory.SetCurrentItem(new ItemStack(Items.GetItemCache(EnumItem.Musket)));
player.Inventory.SetInventorySlotContents(1, new ItemStack(Items.GetItemCache(EnumItem.Charge), 2, 0));

// Right click starts loading; the 32 ticks let it finish and use one of the two charges.
player.ItemRightClick();
for (int i = 0; i < 32; i++) world.Tick();
Console.WriteLine("Loaded: " + player.Inventory.GetCurrentItem() + ", charges left " + player.Inventory.GetStackInSlot(1).Amount);
var poacher = new EntityPoacher(world);
poacher.SetPosition(centre + new vec3(0, 0, -3));
world.SpawnEntityInWorld(poacher);
// Health is read before the shot, so the single tick after ItemLeftClick shows the damage.
float health = poacher.GetHealth();
player.ItemLeftClick();
world.Tick();
Console.WriteLine("Fired: " + player.Inventory.GetCurrentItem() + "; poacher health " + health + " -> " + poacher.GetHealth());

for (int i = 0; i < 200; i++) world.Tick();
Console.WriteLine("After 200 ticks: poacher " + (poacher.Aggressive() ? "aggressive" : "calm") + ", holds "
    + poacher.Inventory.GetCurrentItem() + ", health " + poacher.GetHealth() + "; player health " + player.GetHealth());
// Identical packets are counted together, with footstep sounds left out.
foreach (var packet in player.Packets.Where(p => !p.StartsWith("Sound Step")).GroupBy(p => p))
    Console.WriteLine("  player got " + packet.Count() + " x " + packet.Key);

var spark = new EntitySparkFX(world, centre + new vec3(0, 1, 0), new vec3(0));
// Runs the particle's own Update, without the world tick, until it dies, printing each step.
while (!spark.IsDead)
{
    spark.Update();
    Console.WriteLine("Spark age " + spark.particleAge + "/" + spark.particleMaxAge + " frame " + spark.textureUV.x
        + " colour " + spark.color + " scale " + spark.particleScale.ToString("0.00") + " brightness " + spark.GetBrightnessForRender());
}
