/*
 * Starts the Windows Forms app with visual styles and runs FormServer as the main window until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace MvkRunServer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormServer());
        }
    }
}
