using VelleMex.Item;
using VelleMex.World.Block;

namespace NorroVel
{
    public static class Client
    {
        /// <summary>
        /// Язык текстов лога сервера: 0 английский, 1 русский
        /// </summary>
        private static int language;

        /// <summary>
        /// Создаёт списки предметов и блоков
        /// </summary>
        public static void InitializedAll()
        {
            Items.Initialized();
            Blocks.Initialized();
        }

        public static void SetLanguage(int language) => Client.language = language;

        public static int GetIndexVersion() => 1;

        public static string Text(string english, string russian) => language == 1 ? russian : english;
    }
}
