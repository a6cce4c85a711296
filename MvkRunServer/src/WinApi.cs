/*
 * Declares imports of the winmm.dll calls that raise the system timer resolution and later give it
 * back.
 */
using System.Runtime.InteropServices;

namespace MvkLauncher
{
    public static class WinApi
    {
        /// <summary>
        /// Timer resolution in milliseconds
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod")]
        public static extern uint TimeBeginPeriod(uint uMilliseconds);

        /// <summary>
        /// Takes the same millisecond value that was passed to TimeBeginPeriod, to undo that
        /// request.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeEndPeriod")]
        public static extern uint TimeEndPeriod(uint uMilliseconds);
    }
}
