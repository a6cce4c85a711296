namespace VelleMex.Command
{
    /// <summary>
    /// Who sent the command line
    /// </summary>
    public class CommandSender
    {
        public string Name { get; }

        public CommandSender(string name) => Name = name;
    }
}
