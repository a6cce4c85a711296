using System.Runtime.InteropServices;

namespace MvkLauncher
{
    public static class WinApi
    {
        /// <summary>
        /// Точность системного таймера в миллисекундах
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod")]
        public static extern uint TimeBeginPeriod(uint uMilliseconds);

        [DllImport("winmm.dll", EntryPoint = "timeEndPeriod")]
        public static extern uint TimeEndPeriod(uint uMilliseconds);
    }
}
