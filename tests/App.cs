using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZXing;
using ZXing.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenviNo.Tests
{
    /// <summary>
    /// The program as the start command opens it, shared by the tests; each test works in a
    /// folder of its own, with no DataCodeModel folder yet.
    /// </summary>
    static class App
    {
        static App()
        {
            Fresh();
            new UI_Tool();
        }

        internal static UI_Tool Main => UI_Tool.M_instance;
        internal static UI_DataCode Dialog => UI_DataCode.Instance;
        internal static string Models => Path.Combine(Environment.CurrentDirectory, "DataCodeModel");
        internal static string LastOutput => UI_Out.M_instance.Items[UI_Out.M_instance.Items.Count - 1].Text;

        internal static void Fresh()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zenvino", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A new job with the image, and a 识别二维码 module added to it from the module list, its
        /// dialog open.
        /// </summary>
        internal static DataCode Module(string image)
        {
            Fresh();
            Main.AddJob();
            Main.OpenImage(image);
            Main.lbx_tools.SelectedItem = "识别二维码";
            Main.AddModule(Main.toolTypes[Main.lbx_tools.SelectedIndex]);
            var module = (DataCode)Main.SelectedJob.modules.Last();
            Dialog.ShowModule(module);
            return module;
        }

        /// <summary>
        /// Trains a model of the checked kind on the sample, then chooses it.
        /// </summary>
        internal static void Train(string sample, CheckBox kind)
        {
            Dialog.module.imageDirectoryPath = sample;
            kind.Checked = true;
            Dialog.btn_createModel.PerformClick();
            kind.Checked = false;
            Dialog.Modelselect.SelectedIndex = Dialog.Modelselect.Items.Count - 1;
        }

        internal static object Output(DataCode module, string name, DataType type) => module.GetJob().GetOutPutParamByName(module.ModuleParam.ModuleName + "." + name, type);

        internal static string[] Found => Dialog.dgv_barcodeFindResult.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();

        /// <summary>
        /// Pixels that are not grey: what was drawn over the image in colour.
        /// </summary>
        internal static int Coloured(Control control, int x0, int x1)
        {
            using (var bmp = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
                int n = 0;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = x0; x < Math.Min(x1, bmp.Width); x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.R != c.G || c.G != c.B) n++;
                    }
                return n;
            }
        }

        /// <summary>
        /// A white 640x480 image with QR codes of 6 px modules at (column, row), turned by angle
        /// degrees counter-clockwise.
        /// </summary>
        internal static string Image(params (string text, int col, int row, float angle)[] codes)
        {
            using (var bmp = new Bitmap(640, 480))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                foreach (var code in codes)
                    using (Bitmap symbol = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 1, Height = 1, Margin = 0 } }.Write(code.text))
                    {
                        g.ResetTransform();
                        g.TranslateTransform(code.col, code.row);
                        g.RotateTransform(-code.angle);
                        g.DrawImage(symbol, -symbol.Width * 3, -symbol.Height * 3, symbol.Width * 6, symbol.Height * 6);
                    }
                string path = Path.Combine(Path.GetTempPath(), "zenvino", Guid.NewGuid().ToString("N") + ".png");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                bmp.Save(path);
                return path;
            }
        }
    }
}
