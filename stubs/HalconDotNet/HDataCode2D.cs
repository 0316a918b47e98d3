// Stand-in for HALCON's 2D data code reader (HalconDotNet), written for this program: only the
// members it calls. Decoding is handed on to ZXing.Net. ZXing.Net reads no Micro QR: a
// "Micro QR Code" model is created, trained, written and read like the others but finds nothing.
// ZXing.Net gives an Aztec symbol's turn only within a quarter turn, and reads PDF417 only a little
// turned.
// The .dcm file is a plain text file of this stand-in's own: the symbol type, then name=value.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using ZXing;
using ZXing.Common;
using ZXing.QrCode.Internal;

namespace HalconDotNet
{
    [Serializable]
    public class HDataCode2D
    {
        static readonly string[] Types = { "Data Matrix ECC 200", "QR Code", "Micro QR Code", "PDF417", "Aztec Code", "GS1 DataMatrix", "GS1 QR Code", "GS1 Aztec Code" };
        static readonly BarcodeFormat?[] Formats = { BarcodeFormat.DATA_MATRIX, BarcodeFormat.QR_CODE, null, BarcodeFormat.PDF_417, BarcodeFormat.AZTEC, BarcodeFormat.DATA_MATRIX, BarcodeFormat.QR_CODE, BarcodeFormat.AZTEC };
        static readonly string[] Names = { "default_parameters", "polarity", "mirrored", "contrast_min", "module_size_min", "module_size_max", "module_gap_min", "module_gap_max",
            "symbol_size_min", "symbol_size_max", "slant_max", "small_modules_robustness", "finder_pattern_tolerance", "contrast_tolerance", "persistence", "strict_model", "timeout", "discard_undecoded_candidates" };
        /// <summary>
        /// The values each parameter takes, blank-separated; null where it takes a number.
        /// </summary>
        static readonly string[] Allowed = { "standard_recognition enhanced_recognition maximum_recognition", "dark_on_light light_on_dark any", "no yes any", null, null, null, "no small big", "no small big",
            null, null, null, "low high", "low high any", "low high", "0 1", "yes no", null, "yes no" };
        static readonly string[] Presets = {
            "standard_recognition dark_on_light any 30 6 20 no small 10 144 10 low low low 0 yes -1 yes",
            "enhanced_recognition any any 10 2 100 no big 8 144 30 high high high 0 yes -1 yes",
            "maximum_recognition any any 1 1 100 no big 8 144 40 high any high 1 no -1 no" };
        /// <summary>
        /// Symbology identifiers whose modifier says FNC1 stands first: GS1 data.
        /// </summary>
        const string GS1Identifiers = "]d2]d5]Q3]Q4]z1]z4";

        string symbolType;
        string[] values;
        /// <summary>
        /// Orientation in degrees of each symbol of the latest find.
        /// </summary>
        internal double[] orientations = new double[0];

        public void CreateDataCode2dModel(HTuple symbolType, HTuple genParamName, HTuple genParamValue)
        {
            if (!Types.Contains((string)symbolType)) throw new HalconException("Wrong value of control parameter SymbolType: " + symbolType);
            this.symbolType = symbolType;
            SetDataCode2dParam("default_parameters", "standard_recognition");
            for (int i = 0; i < genParamName.Length; i++) SetDataCode2dParam(genParamName[i], genParamValue[i]);
        }

        public HTuple QueryDataCode2dParams(HTuple queryName)
        {
            if ((string)queryName != "get_model_params") throw new HalconException("Wrong value of control parameter QueryName: " + queryName);
            return new HTuple(Names.Cast<object>().ToArray());
        }

        public HTuple GetDataCode2dParam(HTuple genParamName) => new HTuple(genParamName.ToSArr().Select(n => (object)values[Index(n)]).ToArray());

        /// <summary>
        /// 'default_parameters' sets every parameter to that level's values.
        /// </summary>
        public void SetDataCode2dParam(HTuple genParamName, HTuple genParamValue)
        {
            int i = Index(genParamName);
            string value = genParamValue;
            if (Allowed[i] == null ? !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) : !Allowed[i].Split(' ').Contains(value))
                throw new HalconException($"Wrong value of control parameter GenParamValue: {genParamName} = {value}");
            if (i == 0) values = Presets[Array.IndexOf(Allowed[0].Split(' '), value)].Split(' ');
            else values[i] = value;
        }

        int Index(string name)
        {
            int i = Array.IndexOf(Names, name);
            if (i < 0) throw new HalconException("Wrong value of control parameter GenParamName: " + name);
            return i;
        }

        public void WriteDataCode2dModel(HTuple fileName)
        {
            if (symbolType == null) throw new HalconException("Invalid data code handle");
            File.WriteAllLines(fileName, new[] { symbolType }.Concat(Names.Select((n, i) => n + "=" + values[i])));
        }

        public void ReadDataCode2dModel(HTuple fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            CreateDataCode2dModel(lines[0], new HTuple(), new HTuple());
            foreach (string line in lines.Skip(1))
            {
                string[] nameValue = line.Split('=');
                SetDataCode2dParam(nameValue[0], nameValue[1]);
            }
        }

        /// <summary>
        /// Reads the symbols inside the image's domain: "stop_after_result_num" n stops after n
        /// symbols; "train" reads all it finds under either polarity and keeps the polarity seen.
        /// The symbols found are painted over before the next search.
        /// </summary>
        public HXLDCont FindDataCode2d(HImage image, HTuple genParamName, HTuple genParamValue, out HTuple resultHandles, out HTuple decodedDataStrings)
        {
            bool train = (string)genParamName == "train";
            if (!train && (string)genParamName != "stop_after_result_num") throw new HalconException("Wrong value of control parameter GenParamName: " + genParamName);
            int max = train ? int.MaxValue : (int)genParamValue;
            int type = Array.IndexOf(Types, symbolType);
            var found = new List<(PointF[] corners, string text, bool light)>();
            var d = image.domain;
            int r1 = Math.Max(0, (int)Math.Ceiling(d.row1)), c1 = Math.Max(0, (int)Math.Ceiling(d.column1));
            int w = Math.Min(image.width - 1, (int)d.column2) - c1 + 1, h = Math.Min(image.height - 1, (int)d.row2) - r1 + 1;
            var reader = new BarcodeReaderGeneric { Options = new DecodingOptions { TryHarder = true, PossibleFormats = new[] { Formats[type].GetValueOrDefault() } } };
            foreach (bool light in new[] { false, true })
            {
                if (Formats[type] == null || w <= 0 || h <= 0 || !train && values[1] != "any" && (values[1] == "light_on_dark") != light) continue;
                var pixels = new byte[w * h];
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        byte g = image.gray[(y + r1) * image.width + x + c1];
                        pixels[y * w + x] = light ? (byte)(255 - g) : g;
                    }
                for (int k = 0; k < 20 && found.Count < max; k++)
                {
                    Result[] results = reader.DecodeMultiple(new RGBLuminanceSource(pixels, w, h, RGBLuminanceSource.BitmapFormat.Gray8));
                    if (results == null) break;
                    foreach (Result result in results)
                    {
                        PointF[] corners = Corners(result);
                        PaintOver(pixels, w, h, corners);
                        if (found.Count == max || symbolType.StartsWith("GS1") && !(result.ResultMetadata.TryGetValue(ResultMetadataType.SYMBOLOGY_IDENTIFIER, out object id) && GS1Identifiers.Contains((string)id))) continue;
                        found.Add((corners.Select(p => new PointF(p.X + c1, p.Y + r1)).ToArray(), result.Text, light));
                    }
                }
            }
            if (train && found.Count > 0) values[1] = found[0].light ? "light_on_dark" : "dark_on_light";
            orientations = found.Select(f => Orientation(f.corners)).ToArray();
            var xld = new HXLDCont();
            xld.contours.AddRange(found.Select(f => f.corners));
            resultHandles = new HTuple(Enumerable.Range(0, found.Count).Cast<object>().ToArray());
            decodedDataStrings = new HTuple(found.Select(f => (object)f.text).ToArray());
            return xld;
        }

        /// <summary>
        /// The symbol's corners in its own order: top left, top right, bottom right, bottom left.
        /// </summary>
        static PointF[] Corners(Result result)
        {
            PointF[] p = result.ResultPoints.Select(q => new PointF(q.X, q.Y)).ToArray();
            switch (result.BarcodeFormat)
            {
                case BarcodeFormat.DATA_MATRIX: return new[] { p[0], p[3], p[2], p[1] };
                case BarcodeFormat.AZTEC: return new[] { p[3], p[0], p[1], p[2] };
                case BarcodeFormat.PDF_417: return new[] { p[0], p[2], p[3], p[1] };
            }
            // QR: p holds the finder pattern centres (bottom left, top left, top right), 3.5
            // modules inside the corners.
            var bottomRight = new PointF(p[2].X + p[0].X - p[1].X, p[2].Y + p[0].Y - p[1].Y);
            double side = Math.Sqrt((p[2].X - p[1].X) * (p[2].X - p[1].X) + (p[2].Y - p[1].Y) * (p[2].Y - p[1].Y));
            return Scale(new[] { p[1], p[2], bottomRight, p[0] }, 1 + 7 * ((FinderPattern)result.ResultPoints[1]).EstimatedModuleSize / side);
        }

        static PointF[] Scale(PointF[] p, double factor)
        {
            float x = p.Average(q => q.X), y = p.Average(q => q.Y);
            return p.Select(q => new PointF((float)(x + (q.X - x) * factor), (float)(y + (q.Y - y) * factor))).ToArray();
        }

        /// <summary>
        /// Counter-clockwise on the screen is positive, in degrees in (-180, 180].
        /// </summary>
        static double Orientation(PointF[] c)
        {
            double angle = Math.Atan2(c[0].Y - c[1].Y, c[1].X - c[0].X) * 180 / Math.PI;
            return angle == -180 ? 180 : angle;
        }

        /// <summary>
        /// Paints the symbol and a margin around it with the background, so that the next search
        /// finds the next symbol.
        /// </summary>
        static void PaintOver(byte[] pixels, int w, int h, PointF[] corners)
        {
            PointF[] q = Scale(corners, 1.2);
            for (int y = Math.Max(0, (int)q.Min(p => p.Y)); y <= Math.Min(h - 1, (int)q.Max(p => p.Y)); y++)
                for (int x = Math.Max(0, (int)q.Min(p => p.X)); x <= Math.Min(w - 1, (int)q.Max(p => p.X)); x++)
                {
                    int sides = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        PointF a = q[i], b = q[(i + 1) % 4];
                        sides += Math.Sign((b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X));
                    }
                    if (Math.Abs(sides) == 4) pixels[y * w + x] = 255;
                }
        }
    }
}
