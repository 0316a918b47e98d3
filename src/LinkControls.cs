using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// Offers the outputs of a job that are of its DataType.
    /// </summary>
    public class LinkControls : ComboBox
    {
        public DataType DataType { get; set; }

        internal void Fill(Cthread job)
        {
            Items.Clear();
            foreach (var output in job.outputs)
                if (output.Item2 == DataType.ToString()) Items.Add(output.Item1);
        }
    }
}
