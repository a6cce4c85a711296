/*
 * Answers the "seed" command by returning the server world's seed, formatted with ToString, as the
 * reply text.
 */
using VelleMex.World;

namespace VelleMex.Command
{
    public class CommandSeed : CommandBase
    {
        public CommandSeed(WorldServer world) : base(world) {
            Name = "seed";
        }

        public override string UseCommand(CommandSender sender)
        {
            return world.Info.Seed.ToString();
        }
    }
}
