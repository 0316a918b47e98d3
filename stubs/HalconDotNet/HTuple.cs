// Stand-in for HALCON's HTuple (HalconDotNet), written for this program: only the members it calls.
using System;
using System.Globalization;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>
    /// A tuple of numbers and strings, as HALCON passes control values.
    /// </summary>
    [Serializable]
    public class HTuple
    {
        internal readonly object[] values;

        public HTuple(params object[] values)
        {
            this.values = values;
        }

        public int Length => values.Length;

        public HTuple this[int index] => new HTuple(values[index]);

        public object[] ToOArr() => (object[])values.Clone();

        public string[] ToSArr() => values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray();

        public HTuple TupleRad() => new HTuple(values.Select(v => (object)(ToDouble(v) * Math.PI / 180)).ToArray());

        static double ToDouble(object v) => Convert.ToDouble(v, CultureInfo.InvariantCulture);

        public static implicit operator HTuple(int value) => new HTuple(value);
        public static implicit operator HTuple(double value) => new HTuple(value);
        public static implicit operator HTuple(string value) => new HTuple(value);
        public static implicit operator int(HTuple t) => Convert.ToInt32(t.values[0], CultureInfo.InvariantCulture);
        public static implicit operator double(HTuple t) => ToDouble(t.values[0]);
        public static implicit operator string(HTuple t) => t.ToString();
        /// <summary>
        /// In this stub, subtraction and multiplication use only the first element of each tuple
        /// and give a one-element result, unlike HALCON, where these operators work element by
        /// element.
        /// </summary>
        public static HTuple operator -(HTuple a, HTuple b) => new HTuple((double)a - (double)b);
        public static HTuple operator *(HTuple a, HTuple b) => new HTuple((double)a * (double)b);

        public override string ToString() => string.Join(",", ToSArr());
    }
}
