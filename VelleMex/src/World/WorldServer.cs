/*
 * Server-side world made from one seed, which feeds the world random, WorldInfo and the chunk
 * generator. The constructor preloads a square of chunks. Console lines run against a fixed
 * command list, and sounds and particles leave as text packets for nearby players.
 */
using VelleMex.Command;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Sound;
using VelleMex.Util;
using VelleMex.World.Chunk;
using VelleMex.World.Gen;
using VelleMex.World.Item;

namespace VelleMex.World
{
    public class WorldServer : WorldBase
    {
        public WorldInfo Info { get; }

        private readonly CommandBase[] commands;

        /// <summary>
        /// Loads the chunks within MvkStatic.OverviewChunkMaxNet of the spawn
        /// </summary>
        public WorldServer(long seed) : base(new Rand((int)seed))
        {
            Info = new WorldInfo(seed);
            ChunkPr = new ChunkProvider(new ChunkProviderGenerateBase(this, seed));
            commands = new CommandBase[] { new CommandSeed(this) };
            int overview = MvkStatic.OverviewChunkMaxNet;
            for (int x = -overview; x <= overview; x++)
            {
                for (int z = -overview; z <= overview; z++)
                {
                    ChunkPr.LoadChunk(x, z);
                }
            }
        }

        /// <summary>
        /// Runs a console line and returns its answer
        /// </summary>
        public string ExecuteCommand(string line)
        {
            // Only the first word picks the command, matched case-sensitively. "seed 5" runs seed
            // and ignores the rest, and an empty line gives the name "" and the not-found answer.
            string name = line.Trim().Split(' ')[0];
            foreach (CommandBase command in commands)
            {
                if (command.Name == name)
                {
                    return command.UseCommand(new CommandSender("Console"));
                }
            }
            return "Command '" + name + "' not found";
        }

        /// <summary>
        /// Sends a packet to players within 64 blocks
        /// </summary>
        public void SendToPlayersNear(vec3 pos, string packet)
        {
            foreach (var entity in LoadedEntityList.Values)
            {
                // Distance is measured to the player's Position and must be under 64.
                if (entity is EntityPlayerServer player && glm.distance(player.Position, pos) < 64f)
                {
                    player.SendPacket(packet);
                }
            }
        }

        public override void PlaySound(AssetsSample sample, vec3 pos, float volume, float pitch)
        {
            // Only sample and volume go out, as in "Sound Explosion 0.25"; pitch is not sent.
            SendToPlayersNear(pos, "Sound " + sample + " " + volume);
        }

        public void PlaySoundExplosion(vec3 pos, float volume) => PlaySound(AssetsSample.Explosion, pos, volume, 1f);

        public void SpawnParticle(EnumParticle particle, int count, vec3 pos, vec3 range, float motion, int[] items)
        {
            // pos only selects the receivers, and range and motion are not sent. items are joined
            // by commas, so Smoke, 20 and { 40 } give "Particle Smoke 20 40".
            SendToPlayersNear(pos, "Particle " + particle + " " + count + " " + string.Join(",", items));
        }
    }
}
