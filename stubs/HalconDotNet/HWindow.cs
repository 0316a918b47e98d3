// Stand-in for HALCON's display (HWindow and HWindowControl of HalconDotNet), written for this
// program: a plain GDI+ canvas, not HALCON's renderer. Coordinates are image rows and columns,
// mapped onto the window by the part that SetPart sets.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace HalconDotNet
{
    public class HWindow
    {
        readonly Control control;
        internal Bitmap canvas = new Bitmap(1, 1);
        double row1, column1, scale = 1;
        internal Color color = Color.Green;
        PointF textPosition;

        internal HWindow(Control control)
        {
            this.control = control;
        }

        Graphics Draw() => Graphics.FromImage(canvas);

        PointF ToWindow(double row, double column) => new PointF((float)((column - column1 + 0.5) * scale), (float)((row - row1 + 0.5) * scale));

        /// <summary>
        /// Shows the image part from (row1, column1) to (row2, column2), whole, in the window.
        /// </summary>
        internal void SetPart(double row1, double column1, double row2, double column2)
        {
            this.row1 = row1;
            this.column1 = column1;
            // In this stub, one scale fits the whole part while keeping its aspect ratio, so the
            // part may not fill the window; HALCON's SetPart stretches the part over the whole
            // window.
            scale = Math.Min(control.Width / (column2 - column1 + 1), control.Height / (row2 - row1 + 1));
        }

        internal void ClearWindow()
        {
            canvas.Dispose();
            canvas = new Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height));
            using (var g = Draw()) g.Clear(Color.Black);
            control.Invalidate();
        }

        internal void DispObj(HObject obj)
        {
            using (var g = Draw())
            using (var pen = new Pen(color))
            {
                if (obj is HImage image)
                {
                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    using (var bmp = image.ToBitmap()) g.DrawImage(bmp, new RectangleF(ToWindow(-0.5, -0.5), new SizeF((float)(image.width * scale), (float)(image.height * scale))));
                }
                else if (obj is HRegion r)
                    g.DrawPolygon(pen, new[] { ToWindow(r.row1, r.column1), ToWindow(r.row1, r.column2), ToWindow(r.row2, r.column2), ToWindow(r.row2, r.column1) });
                else if (obj is HXLD xld)
                    foreach (var contour in xld.contours) g.DrawPolygon(pen, contour.Select(p => ToWindow(p.Y, p.X)).ToArray());
            }
            control.Invalidate();
        }

        internal void DispText(string text, double row, double column, int size, string font)
        {
            using (var g = Draw())
            using (var f = new Font(font, size, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(color))
                g.DrawString(text, f, brush, ToWindow(row, column));
            control.Invalidate();
        }

        internal void DispArrow(double row1, double column1, double row2, double column2, double size)
        {
            using (var g = Draw())
            using (var pen = new Pen(color, (float)size) { CustomEndCap = new AdjustableArrowCap(4, 6) })
                g.DrawLine(pen, ToWindow(row1, column1), ToWindow(row2, column2));
            control.Invalidate();
        }

        public void SetTposition(HTuple row, HTuple column) => textPosition = new PointF((float)(double)column, (float)(double)row);

        /// <summary>
        /// In this stub, the text always uses 12 px Arial and the text position stays put. In
        /// HALCON, WriteString uses the font set on the window and moves the cursor past the
        /// written text.
        /// </summary>
        public void WriteString(HTuple str) => DispText(str, textPosition.Y, textPosition.X, 12, "Arial");
    }

    /// <summary>
    /// A control that shows its HalconWindow's canvas.
    /// </summary>
    public class HWindowControl : Control
    {
        public HWindowControl()
        {
            HalconWindow = new HWindow(this);
            DoubleBuffered = true;
        }

        public HWindow HalconWindow { get; }

        protected override void OnPaint(PaintEventArgs e) => e.Graphics.DrawImage(HalconWindow.canvas, 0, 0);
    }
}
