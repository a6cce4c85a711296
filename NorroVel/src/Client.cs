using VelleMex.Item;
using VelleMex.World.Block;

namespace NorroVel
{
    public static class Client
    {
        /// <summary>
        /// Language of the server's log texts: 0 English, 1 Russian
        /// </summary>
        private static int language;

        /// <summary>
        /// Makes the item and block lists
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
