// Stand-in for HALCON's HOperatorSet and HalconException (HalconDotNet), written for this
// program: only the operators it calls.
using System;
using System.Diagnostics;
using System.Linq;

namespace HalconDotNet
{
    public class HalconException : Exception
    {
        public HalconException(string message) : base(message) { }
    }

    public static class HOperatorSet
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static void CountSeconds(out HTuple seconds) => seconds = clock.Elapsed.TotalSeconds;

        public static void GetDataCode2dResults(HDataCode2D dataCodeHandle, HTuple candidateHandle, HTuple resultNames, out HTuple resultValues)
        {
            if ((string)candidateHandle != "all_results" || (string)resultNames != "orientation") throw new HalconException("Wrong value of control parameter ResultNames: " + resultNames);
            resultValues = new HTuple(dataCodeHandle.orientations.Cast<object>().ToArray());
        }

        public static void TupleSelect(HTuple tuple, HTuple index, out HTuple selected) => selected = tuple[index];

        public static void DispArrow(HWindow windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2, HTuple size)
            => windowHandle.DispArrow(row1, column1, row2, column2, size);

        /// <summary>
        /// Rotation by angle2 - angle1 about (row1, column1), then translation onto (row2, column2);
        /// the matrix acts on (row, column), and a positive angle turns counter-clockwise.
        /// </summary>
        public static void VectorAngleToRigid(HTuple row1, HTuple column1, HTuple angle1, HTuple row2, HTuple column2, HTuple angle2, out HTuple homMat2D)
        {
            double r = row1, c = column1, a = (double)angle2 - (double)angle1, cos = Math.Cos(a), sin = Math.Sin(a);
            homMat2D = new HTuple(cos, -sin, (double)row2 - (cos * r - sin * c), sin, cos, (double)column2 - (sin * r + cos * c));
        }

        /// <summary>
        /// Pixel coordinates put the origin in the middle of the first pixel, so the point is moved
        /// by half a pixel before the transformation and back after it.
        /// </summary>
        public static void AffineTransPixel(HTuple homMat2D, HTuple row, HTuple col, out HTuple rowTrans, out HTuple colTrans)
        {
            double[] m = homMat2D.ToOArr().Select(Convert.ToDouble).ToArray();
            double r = (double)row + 0.5, c = (double)col + 0.5;
            rowTrans = m[0] * r + m[1] * c + m[2] - 0.5;
            colTrans = m[3] * r + m[4] * c + m[5] - 0.5;
        }
    }
}
