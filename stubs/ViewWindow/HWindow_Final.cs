// Stand-in for the ViewWindow display control library, written for this program: only the members
// it calls. It shows an image fitted to the window, the ROIs over it, and what is drawn after;
// ROIs are not edited with the mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using HalconDotNet;

namespace ViewWindow.Model
{
    /// <summary>
    /// A rectangle ROI from (row1, column1) to (row2, column2).
    /// </summary>
    [Serializable]
    public class ROI
    {
        readonly double row1, column1, row2, column2;

        internal ROI(double row1, double column1, double row2, double column2)
        {
            this.row1 = row1;
            this.column1 = column1;
            this.row2 = row2;
            this.column2 = column2;
        }

        public HRegion getRegion()
        {
            var region = new HRegion();
            region.GenRectangle1(row1, column1, row2, column2);
            return region;
        }

        public HTuple getModelData() => new HTuple(row1, column1, row2, column2);
    }

    public class ViewWindow
    {
        readonly HWindow_Final window;
        List<ROI> rois = new List<ROI>();

        internal ViewWindow(HWindow_Final window)
        {
            this.window = window;
        }

        /// <summary>
        /// The ROIs shown over the image.
        /// </summary>
        public List<ROI> ROIs
        {
            get => rois;
            set
            {
                rois = value;
                window.Repaint();
            }
        }

        public void genRect1(double row1, double column1, double row2, double column2, ref List<ROI> rois)
        {
            rois.Add(new ROI(row1, column1, row2, column2));
            ROIs = rois;
        }
    }

    public class HWindow_Final : UserControl
    {
        public HWindowControl hWindowControl = new HWindowControl { Dock = DockStyle.Fill };
        public ViewWindow viewWindow;
        HImage image;

        public HWindow_Final()
        {
            Controls.Add(hWindowControl);
            viewWindow = new ViewWindow(this);
        }

        public HWindowControl getHWindowControl() => hWindowControl;

        HWindow Window => hWindowControl.HalconWindow;

        public void HobjectToHimage(HImage image)
        {
            this.image = image;
            Repaint();
        }

        internal void Repaint()
        {
            Window.ClearWindow();
            if (image != null)
            {
                Window.SetPart(0, 0, image.height - 1, image.width - 1);
                Window.DispObj(image);
            }
            foreach (ROI roi in viewWindow.ROIs) DispObj(roi.getRegion(), "blue");
        }

        public void DispObj(HObject obj) => Window.DispObj(obj);

        public void DispObj(HObject obj, string color)
        {
            Window.color = ColorTranslator.FromHtml(color);
            Window.DispObj(obj);
        }

        public void Dispstr(double row, double column, string color, int size, string font, string text)
        {
            Window.color = ColorTranslator.FromHtml(color);
            Window.DispText(text, row, column, size, font);
        }

        public void ClearWindow() => Window.ClearWindow();
    }
}
