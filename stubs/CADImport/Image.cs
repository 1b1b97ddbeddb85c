// Stand-in for the CAD import library's drawing image, its table converter, its colour numbers and
// its licence registration: only the members CadNetCS and its own classes call. DXF files are read
// as ASCII group-code pairs; DWG, a closed binary format, is not read.
using System;
using System.Drawing;
using System.Globalization;

namespace CADImport
{
    /// <summary>
    /// Loads a drawing into a converter's tables and layouts. CreateImageByExtension picks the
    /// image type from the file extension. LoadFromFile resets the image, empties its layer and
    /// line-type tables, then hands all the file's lines to DxfReader. The reader first groups
    /// code/value line pairs into records, each opened by a code 0. It then walks the records,
    /// keeping the current section, block and polyline as state. Layers and line types go through
    /// the by-name lookups, which add missing entries. Entities go into the open block, or into
    /// layout 0 or 1 by their group 67. Inserts are matched to blocks by name only after every
    /// record is read.
    /// </summary>
    public static class Protection
    {
        /// <summary>
        /// The library's own licence registration: it takes no key.
        /// </summary>
        public static bool Register(string name, string mail, string key, bool option)
        {
            return false;
        }
    }

    public class CADConverter
    {
        public CADCollection<CADLayer> Layers = new CADCollection<CADLayer>();
        public CADCollection<CADLineType> LTypes = new CADCollection<CADLineType>();
        public CADCollection<CADLayout> Layouts = new CADCollection<CADLayout> { new CADLayout { Name = "Model" }, new CADLayout { Name = "Layout1" } };
        internal CADCollection<CADBlock> Blocks = new CADCollection<CADBlock>();

        public int LayoutsCount => Layouts.Count;

        /// <summary>
        /// The layer of that name (in any case), added as a white Continuous layer where missing.
        /// </summary>
        public CADLayer LayerByName(string name)
        {
            CADLayer layer = Layers.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
            if (layer == null)
            {
                layer = new CADLayer { Name = name };
                Layers.Add(layer);
            }
            return layer;
        }

        /// <summary>
        /// The line type of that name (in any case), added where missing.
        /// </summary>
        public CADLineType LTypeByName(string name)
        {
            CADLineType lineType = LTypes.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
            if (lineType == null)
            {
                lineType = new CADLineType { Name = name };
                LTypes.Add(lineType);
            }
            return lineType;
        }

        public CADLayout LayoutByName(string name)
        {
            return Layouts.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Ties the entity to the drawing's tables: its layer becomes the table's layer of that
        /// name and its line type a copy of the table's.
        /// </summary>
        public void Loads(CADEntity entity)
        {
            entity.Layer = LayerByName(entity.Layer == null ? "0" : entity.Layer.Name);
            entity.SetLType(LTypeByName(entity.LineType.Name));
        }
    }

    public class CADImage
    {
        public CADConverter Converter = new CADConverter();
        public int CurrentLayoutIndex;
        /// <summary>The header's $ACADVER.</summary>
        public string Version = "AC1009";
        /// <summary>The header's $THICKNESS.</summary>
        public double Thickness;

        public CADCollection<CADLayout> Layouts => Converter.Layouts;

        public int LayoutsCount => Converter.LayoutsCount;

        public CADLayout CurrentLayout => Layouts[CurrentLayoutIndex];

        public static CADImage CreateImageByExtension(string fileName)
        {
            if (string.Equals(System.IO.Path.GetExtension(fileName), ".dwg", StringComparison.OrdinalIgnoreCase))
            {
                return new DWGImage();
            }
            return new CADImage();
        }

        public void SetCurrentLayout(int index)
        {
            CurrentLayoutIndex = index;
        }

        /// <summary>
        /// Starts an empty drawing holding layer 0 and the Continuous line type.
        /// </summary>
        public void InitialNewImage()
        {
            Converter = new CADConverter();
            CurrentLayoutIndex = 0;
            Converter.LayerByName("0");
            Converter.LTypeByName("Continuous");
        }

        public virtual void LoadFromFile(string fileName)
        {
            InitialNewImage();
            Converter.Layers.Clear();
            Converter.LTypes.Clear();
            DxfReader.Read(this, File.ReadAllLines(fileName));
        }
    }

    internal class DWGImage : CADImage
    {
        public override void LoadFromFile(string fileName)
        {
            throw new NotSupportedException("DWG files cannot be read: " + fileName);
        }
    }

    /// <summary>
    /// AutoCAD colour index numbers (1 to 255) and the known colours nearest to them.
    /// </summary>
    internal static class AciColors
    {
        private static KnownColor[] known;

        private static Color Rgb(int aci)
        {
            int[] basic = { 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
            if (aci < 10)
            {
                return Color.FromArgb(255, Color.FromArgb(basic[aci - 1]));
            }
            if (aci >= 250)
            {
                int g = 51 + (aci - 250) * 204 / 5;
                return Color.FromArgb(g, g, g);
            }
            // Hues run every 15 degrees in steps of ten numbers; within a step, even numbers are
            // full and odd ones pale, and the value falls by pairs.
            double hue = (aci / 10 - 1) * 15.0, sat = aci % 2 == 0 ? 1.0 : 0.5;
            double value = new[] { 1.0, 0.8, 0.6, 0.5, 0.3 }[aci % 10 / 2];
            double f = hue / 60 % 1, sector = Math.Floor(hue / 60);
            double p = value * (1 - sat), q = value * (1 - sat * f), t = value * (1 - sat * (1 - f));
            double[] rgb = sector == 0 ? new[] { value, t, p } : sector == 1 ? new[] { q, value, p } : sector == 2 ? new[] { p, value, t }
                : sector == 3 ? new[] { p, q, value } : sector == 4 ? new[] { t, p, value } : new[] { value, p, q };
            return Color.FromArgb((int)(rgb[0] * 255), (int)(rgb[1] * 255), (int)(rgb[2] * 255));
        }

        private static int Distance(Color a, Color b)
        {
            return (a.R - b.R) * (a.R - b.R) + (a.G - b.G) * (a.G - b.G) + (a.B - b.B) * (a.B - b.B);
        }

        public static Color ToColor(int aci)
        {
            if (known == null)
            {
                KnownColor[] table = new KnownColor[256];
                for (int i = 1; i < 256; i++)
                {
                    Color rgb = Rgb(i);
                    table[i] = KnownColor.YellowGreen;
                    for (KnownColor k = KnownColor.YellowGreen; k >= KnownColor.AliceBlue; k--)
                    {
                        if (Distance(rgb, Color.FromKnownColor(k)) < Distance(rgb, Color.FromKnownColor(table[i])))
                        {
                            table[i] = k;
                        }
                    }
                }
                known = table;
            }
            return Color.FromKnownColor(known[aci]);
        }

        /// <summary>
        /// The first number that reads back as the colour, else the nearest; 256 (BYLAYER) for
        /// no colour.
        /// </summary>
        public static int ToAci(Color color)
        {
            if (color.IsEmpty) return 256;
            int best = 1;
            for (int i = 1; i < 256; i++)
            {
                if (color.IsKnownColor && ToColor(i).ToKnownColor() == color.ToKnownColor()) return i;
                if (Distance(Rgb(i), color) < Distance(Rgb(best), color)) best = i;
            }
            return best;
        }
    }

    /// <summary>
    /// Reads ASCII DXF: the header's $ACADVER and $THICKNESS, the LTYPE and LAYER tables, the
    /// blocks and the entities that the drawing objects hold. Every other record is skipped.
    /// </summary>
    internal static class DxfReader
    {
        private class Record
        {
            public string Type;
            public List<KeyValuePair<int, string>> Pairs = new List<KeyValuePair<int, string>>();

            public string S(int code, string def)
            {
                foreach (KeyValuePair<int, string> pair in Pairs)
                {
                    if (pair.Key == code) return pair.Value;
                }
                return def;
            }

            public double D(int code, double def = 0)
            {
                string s = S(code, null);
                return s == null ? def : double.Parse(s, CultureInfo.InvariantCulture);
            }

            public int I(int code, int def = 0)
            {
                return (int)D(code, def);
            }

            public DPoint P(int code)
            {
                return new DPoint(D(code), D(code + 10), D(code + 20));
            }

            public List<double> All(int code)
            {
                return Pairs.Where(p => p.Key == code).Select(p => double.Parse(p.Value, CultureInfo.InvariantCulture)).ToList();
            }

            // Repeated points: each X code starts one, the Y and Z codes after it fill it in.
            public List<DPoint> Points(int code)
            {
                List<DPoint> points = new List<DPoint>();
                foreach (KeyValuePair<int, string> pair in Pairs.Where(p => p.Key == code || p.Key == code + 10 || p.Key == code + 20))
                {
                    double v = double.Parse(pair.Value, CultureInfo.InvariantCulture);
                    if (pair.Key == code) points.Add(new DPoint(v, 0, 0));
                    else if (pair.Key == code + 10) points[points.Count - 1] = new DPoint(points[points.Count - 1].X, v, 0);
                    else points[points.Count - 1] = new DPoint(points[points.Count - 1].X, points[points.Count - 1].Y, v);
                }
                return points;
            }
        }

        public static void Read(CADImage image, string[] lines)
        {
            List<Record> records = new List<Record>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                if (code == 0)
                {
                    records.Add(new Record { Type = lines[i + 1].Trim() });
                }
                else if (records.Count > 0)
                {
                    records[records.Count - 1].Pairs.Add(new KeyValuePair<int, string>(code, lines[i + 1].Trim()));
                }
            }

            CADConverter conv = image.Converter;
            string section = "";
            CADBlock block = null;
            CADPolyLine polyLine = null;
            foreach (Record r in records)
            {
                switch (r.Type)
                {
                    case "SECTION":
                        section = r.S(2, "");
                        for (int i = 0; section == "HEADER" && i + 1 < r.Pairs.Count; i++)
                        {
                            if (r.Pairs[i].Value == "$ACADVER") image.Version = r.Pairs[i + 1].Value;
                            if (r.Pairs[i].Value == "$THICKNESS") image.Thickness = double.Parse(r.Pairs[i + 1].Value, CultureInfo.InvariantCulture);
                        }
                        continue;
                    case "LTYPE":
                        conv.LTypeByName(r.S(2, "")).Dashes = r.All(49);
                        continue;
                    case "LAYER":
                        CADLayer layer = conv.LayerByName(r.S(2, "0"));
                        int color = r.I(62, 7);
                        layer.Color = AciColors.ToColor(Math.Abs(color));
                        layer.Visible = color >= 0;
                        layer.LineTypeName = r.S(6, "Continuous");
                        continue;
                    case "BLOCK":
                        block = new CADBlock { Name = r.S(2, ""), BasePoint = r.P(10) };
                        conv.Blocks.Add(block);
                        continue;
                    case "ENDBLK":
                        block = null;
                        continue;
                    case "VERTEX":
                        polyLine?.Entities.Add(ReadVertex(r));
                        continue;
                    case "SEQEND":
                        polyLine = null;
                        continue;
                }
                if (section != "BLOCKS" && section != "ENTITIES") continue;
                CADEntity entity = ReadEntity(conv, r);
                if (entity == null) continue;
                if (entity is CADPolyLine) polyLine = (CADPolyLine)entity;
                if (block != null) block.Entities.Add(entity);
                else conv.Layouts[r.I(67) == 1 ? 1 : 0].AddEntity(entity);
            }

            foreach (CADEntity entity in conv.Layouts.SelectMany(l => l.Entities).Concat(conv.Blocks.SelectMany(b => b.Entities)))
            {
                CADInsert insert = entity as CADInsert;
                if (insert != null && insert.BlockName != null)
                {
                    insert.Block = conv.Blocks.Find(b => string.Equals(b.Name, insert.BlockName, StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        private static CADVertex ReadVertex(Record r)
        {
            CADVertex v = new CADVertex { Point = r.P(10), Bulge = r.D(42) };
            // As the file gives them: a negative index marks a hidden edge, and a triangle's fourth is 0.
            v.PolyFaceVertexIndex1 = r.I(71);
            v.PolyFaceVertexIndex2 = r.I(72);
            v.PolyFaceVertexIndex3 = r.I(73);
            v.PolyFaceVertexIndex4 = r.I(74);
            return v;
        }

        private static CADEntity ReadEntity(CADConverter conv, Record r)
        {
            CADEntity entity;
            DPoint extrusion = new DPoint(r.D(210), r.D(220), r.D(230, 1));
            switch (r.Type)
            {
                case "LINE":
                    entity = new CADLine { Point1 = r.P(11) };
                    break;
                case "POINT":
                    entity = new CADPoint();
                    break;
                case "CIRCLE":
                    entity = new CADCircle { Radius = r.D(40), Extrusion = extrusion };
                    break;
                case "ARC":
                    entity = new CADArc { Radius = r.D(40), Extrusion = extrusion, StartParam = r.D(50), EndParam = r.D(51) };
                    break;
                case "ELLIPSE":
                    // The file holds the centre and axis in world coordinates and the parameters
                    // in radians.
                    double m = extrusion.Z < 0 ? -1 : 1;
                    DPoint axis = r.P(11);
                    CADEllipse ellipse = new CADEllipse { Extrusion = extrusion, Ratio = r.D(40), RadPt = new DPoint(m * axis.X, axis.Y, axis.Z) };
                    ellipse.StartParam = r.D(41) * 180 / Math.PI;
                    ellipse.EndParam = r.D(42, 2 * Math.PI) * 180 / Math.PI;
                    double sweep = Math.Abs(ellipse.EndParam - ellipse.StartParam);
                    ellipse.Closed = sweep < 1e-9 || sweep > 360 - 1e-9;
                    entity = ellipse;
                    entity.Point = new DPoint(m * r.D(10), r.D(20), r.D(30));
                    break;
                case "SPLINE":
                    entity = new CADSpline { Closed = (r.I(70) & 1) != 0, Degree = r.I(71, 3), Knots = r.All(40), Weights = r.All(41), Controls = r.Points(10), Fits = r.Points(11) };
                    break;
                case "POLYLINE":
                    entity = new CADPolyLine { Closed = (r.I(70) & 1) != 0, IsPolyFaceMesh = (r.I(70) & 64) != 0, MeshM = r.I(71), MeshN = r.I(72) };
                    break;
                case "LWPOLYLINE":
                    CADPolyLine lw = new CADPolyLine { Closed = (r.I(70) & 1) != 0 };
                    foreach (KeyValuePair<int, string> pair in r.Pairs.Where(p => p.Key == 10 || p.Key == 20 || p.Key == 42))
                    {
                        double v = double.Parse(pair.Value, CultureInfo.InvariantCulture);
                        CADVertex last = lw.Count > 0 ? (CADVertex)lw.Entities[lw.Count - 1] : null;
                        if (pair.Key == 10) lw.Entities.Add(new CADVertex { Point = new DPoint(v, 0, 0) });
                        else if (pair.Key == 20) last.Point.Y = v;
                        else last.Bulge = v;
                    }
                    entity = lw;
                    break;
                case "TEXT":
                    entity = new CADText { Height = r.D(40), XScale = r.D(41, 1), Rotation = r.D(50), Text = r.S(1, "") };
                    break;
                case "MTEXT":
                    double angle = r.S(11, null) != null ? Math.Atan2(r.D(21), r.D(11)) * 180 / Math.PI : r.D(50);
                    string text = string.Concat(r.Pairs.Where(p => p.Key == 3).Select(p => p.Value)) + r.S(1, "");
                    entity = new CADMText { Angle = angle, Height = r.D(40), Text = text };
                    break;
                case "INSERT":
                    int rows = r.I(71, 1), cols = r.I(70, 1);
                    CADInsert insert = rows > 1 || cols > 1 ? new CADMInsert { NumRows = rows, NumCols = cols, ColSpacing = r.D(44), RowSpacing = r.D(45) } : new CADInsert();
                    insert.BlockName = r.S(2, "");
                    insert.Angle = r.D(50);
                    insert.Scale = new DPoint(r.D(41, 1), r.D(42, 1), r.D(43, 1));
                    entity = insert;
                    break;
                default:
                    return null;
            }
            if (!(entity is CADEllipse || entity is CADSpline)) entity.Point = r.P(10);
            entity.Layer = conv.LayerByName(r.S(8, "0"));
            string lineTypeName = r.S(6, null);
            if (lineTypeName != null)
            {
                entity.SetLType(conv.LTypes.Find(l => string.Equals(l.Name, lineTypeName, StringComparison.OrdinalIgnoreCase)) ?? new CADLineType { Name = lineTypeName });
            }
            int aci = r.I(62, 256);
            entity.OwnColor = aci >= 1 && aci <= 255 ? AciColors.ToColor(aci) : Color.Empty;
            (entity as CADMText)?.BuildBlock();
            return entity;
        }
    }
}
