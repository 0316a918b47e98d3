// Stand-in for HALCON's iconic objects (HalconDotNet), written for this program: only the members
// it calls. Images are kept as 8-bit grey values, regions as rectangles, XLDs as polygons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace HalconDotNet
{
    [Serializable]
    public class HObject
    {
    }

    [Serializable]
    public class HRegion : HObject
    {
        internal double row1, column1, row2, column2;

        /// <summary>
        /// This stub keeps only the four corner values as numbers, unlike HALCON, which builds the
        /// region's pixels.
        /// </summary>
        public void GenRectangle1(HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            this.row1 = row1;
            this.column1 = column1;
            this.row2 = row2;
            this.column2 = column2;
        }
    }

    [Serializable]
    public class HImage : HObject
    {
        internal byte[] gray;
        internal int width, height;
        internal HRegion domain;

        public bool IsInitialized() => gray != null;

        public void ReadImage(HTuple fileName)
        {
            using (var bmp = new Bitmap((string)fileName))
            {
                width = bmp.Width;
                height = bmp.Height;
                var argb = new int[width * height];
                var data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                bmp.UnlockBits(data);
                // A colour file becomes a single grey channel here, with weights 0.299, 0.587 and
                // 0.114, and alpha is dropped. HALCON's ReadImage keeps the file's channels, so an
                // RGB file gives a three-channel image.
                gray = argb.Select(p => (byte)((((p >> 16) & 255) * 299 + ((p >> 8) & 255) * 587 + (p & 255) * 114) / 1000)).ToArray();
            }
            domain = new HRegion();
            domain.GenRectangle1(0, 0, height - 1, width - 1);
        }

        /// <summary>
        /// The new domain is the part of the old domain that lies inside the region.
        /// </summary>
        public HImage ReduceDomain(HRegion region)
        {
            var reduced = new HImage { gray = gray, width = width, height = height, domain = new HRegion() };
            reduced.domain.GenRectangle1(Math.Max(domain.row1, region.row1), Math.Max(domain.column1, region.column1),
                Math.Min(domain.row2, region.row2), Math.Min(domain.column2, region.column2));
            return reduced;
        }

        public HXLDCont FindDataCode2d(HDataCode2D dataCodeHandle, HTuple genParamName, HTuple genParamValue, out HTuple resultHandles, out HTuple decodedDataStrings)
            => dataCodeHandle.FindDataCode2d(this, genParamName, genParamValue, out resultHandles, out decodedDataStrings);

        internal Bitmap ToBitmap()
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            var data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(gray.Select(g => unchecked((int)0xFF000000) | g << 16 | g << 8 | g).ToArray(), 0, data.Scan0, gray.Length);
            bmp.UnlockBits(data);
            return bmp;
        }
    }

    [Serializable]
    public class HXLD : HObject
    {
        /// <summary>
        /// One closed polygon per contour, X as column and Y as row.
        /// </summary>
        internal List<PointF[]> contours = new List<PointF[]>();

        public HXLD() { }

        public HXLD(HObject obj)
        {
            if (obj is HXLD xld) contours.AddRange(xld.contours);
        }

        /// <summary>
        /// Area, centre and point order of each contour, by the shoelace formula.
        /// </summary>
        public HTuple AreaCenterXld(out HTuple row, out HTuple column, out HTuple pointOrder)
        {
            var area = new List<object>();
            var rows = new List<object>();
            var cols = new List<object>();
            var orders = new List<object>();
            foreach (var p in contours)
            {
                double a = 0, r = 0, c = 0;
                for (int i = 0; i < p.Length; i++)
                {
                    PointF q = p[i], s = p[(i + 1) % p.Length];
                    double cross = q.X * s.Y - s.X * q.Y;
                    a += cross;
                    c += (q.X + s.X) * cross;
                    r += (q.Y + s.Y) * cross;
                }
                area.Add(Math.Abs(a / 2));
                rows.Add(r / (3 * a));
                cols.Add(c / (3 * a));
                // Rows grow downward, so a negative sum runs counter-clockwise on the screen.
                orders.Add(a < 0 ? "positive" : "negative");
            }
            row = new HTuple(rows.ToArray());
            column = new HTuple(cols.ToArray());
            pointOrder = new HTuple(orders.ToArray());
            return new HTuple(area.ToArray());
        }
    }

    [Serializable]
    public class HXLDCont : HXLD
    {
        /// <summary>
        /// The index-th contour, counted from 1.
        /// </summary>
        public HXLDCont SelectObj(HTuple index)
        {
            var selected = new HXLDCont();
            selected.contours.Add(contours[(int)index - 1]);
            return selected;
        }
    }
}
