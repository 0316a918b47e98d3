/*
 * A TextBox whose TextStr property reads and writes its Text.
 */
using System.Windows.Forms;

namespace ZenviNo
{
    public class CTextBox : TextBox
    {
        public string TextStr
        {
            get => Text;
            set => Text = value;
        }
    }
}
