using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// The output list of the main window: one coloured line per message.
    /// </summary>
    public class UI_Out : ListView
    {
        internal static UI_Out M_instance;

        public UI_Out()
        {
            M_instance = this;
            View = View.List;
        }

        internal void Output(string msg, Color color)
        {
            Items.Add(new ListViewItem($"{DateTime.Now:HH:mm:ss} {msg}") { ForeColor = color });
        }

        internal void OutputMsg(string msg, Color color) => Output(msg, color);
    }
}
