using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// A small message form that does not block its caller; closing it only hides it.
    /// </summary>
    public class UI_MessageBox : Form
    {
        internal static UI_MessageBox Instance = new UI_MessageBox();
        internal Label lbl_message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public UI_MessageBox()
        {
            Text = "提示";
            Size = new Size(300, 160);
            TopMost = true;
            Controls.Add(lbl_message);
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        /// <summary>
        /// type 0 shows the text in red as an error, any other type in black.
        /// </summary>
        internal void MessageBoxShow(string text, int type)
        {
            lbl_message.ForeColor = type == 0 ? Color.Red : Color.Black;
            lbl_message.Text = text;
            Show();
        }
    }
}
