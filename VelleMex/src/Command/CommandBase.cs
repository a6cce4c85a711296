/*
 * Base for named commands bound to one WorldServer. A subclass sets Name and returns its reply
 * text from UseCommand.
 */
using VelleMex.World;

namespace VelleMex.Command
{
    public abstract class CommandBase
    {
        public string Name { get; protected set; }

        protected readonly WorldServer world;

        protected CommandBase(WorldServer world) => this.world = world;

        public abstract string UseCommand(CommandSender sender);
    }
}
