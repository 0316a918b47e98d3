/*
 * Starts the program on an STA thread and runs UI_Tool as its main window until that window
 * closes.
 */
using System;
using System.Windows.Forms;

namespace ZenviNo
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new UI_Tool());
        }
    }
}
