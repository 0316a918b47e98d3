using System;
using System.Drawing;

namespace ZenviNo
{
    /// <summary>
    /// A part's pose: Point.X is its row, Point.Y its column, U its angle in radians.
    /// </summary>
    [Serializable]
    public class XYU
    {
        internal PointF Point;
        internal double U;
    }
}
