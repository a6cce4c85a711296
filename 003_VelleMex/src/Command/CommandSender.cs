namespace VelleMex.Command
{
    /// <summary>
    /// Кто отправил команду
    /// </summary>
    public class CommandSender
    {
        public string Name { get; }

        public CommandSender(string name) => Name = name;
    }
}
