using System;
using HalconDotNet;

namespace ZenviNo
{
    /// <summary>
    /// One read code: its string, contour, centre, point order and orientation in degrees.
    /// </summary>
    [Serializable]
    public struct DataCodeResult
    {
        internal string ResultString;
        internal HXLD DataXld;
        internal double DataRow;
        internal double DataCol;
        internal string DatacodeType;
        internal double DataAngle;
    }
}
