// Stand-in for the CAD import library's drawing objects (entities, blocks, layers, line types and
// layouts): only the members CadNetCS and its own classes call, plus the fields the DXF reader and
// writer fill. Angles of arcs, texts and inserts are degrees; an ellipse's Angle is radians.
using System;
using System.Drawing;
using System.Reflection;

namespace CADImport
{
    public enum EntityType
    {
        Point,
        Line,
        Arc,
        Circle,
        Ellipse,
        Spline,
        PolyLine,
        Vertex_2D,
        Text,
        MText,
        Insert,
        MInsert,
        Solid,
        Trace,
        Block
    }

    public class CADCollection<T> : List<T>
    {
    }

    public class CADLineType
    {
        public string Name = "ByLayer";
        internal List<double> Dashes = new List<double>();

        public void Clone(CADLineType source)
        {
            Name = source.Name;
            Dashes = new List<double>(source.Dashes);
        }
    }

    public class CADLayer
    {
        public string Name = "0";
        public string LineTypeName = "Continuous";
        public Color Color = Color.White;
        public bool Visible = true;

        public void Clone(CADLayer source)
        {
            Name = source.Name;
            LineTypeName = source.LineTypeName;
            Color = source.Color;
            Visible = source.Visible;
        }
    }

    public abstract class CADEntity
    {
        public CADLayer Layer;
        public CADLineType LineType = new CADLineType();
        public DPoint Point;
        public double LineWeight;
        internal Color OwnColor;

        public abstract EntityType EntType { get; }

        /// <summary>
        /// The entity's own colour, or its layer's where it has none (BYLAYER).
        /// </summary>
        public Color Color
        {
            get { return OwnColor.IsEmpty && Layer != null ? Layer.Color : OwnColor; }
            set { OwnColor = value; }
        }

        /// <summary>
        /// Gives the entity its own copy of the line type.
        /// </summary>
        public void SetLType(CADLineType lineType)
        {
            LineType = new CADLineType();
            LineType.Clone(lineType);
        }

        /// <summary>
        /// Copies every field that this entity shares with the source (layer and line type by
        /// reference).
        /// </summary>
        public void Clone(CADEntity source)
        {
            for (Type t = GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.IsInstanceOfType(source))
                    {
                        f.SetValue(this, f.GetValue(source));
                    }
                }
            }
        }
    }

    public class CADPoint : CADEntity
    {
        public override EntityType EntType => EntityType.Point;
    }

    public class CADLine : CADEntity
    {
        public DPoint Point1;

        public override EntityType EntType => EntityType.Line;
    }

    public class CADCircle : CADEntity
    {
        public double Radius;
        public DPoint Extrusion = new DPoint(0, 0, 1);

        public override EntityType EntType => EntityType.Circle;
    }

    public class CADArc : CADCircle
    {
        public double StartParam;
        public double EndParam;

        public override EntityType EntType => EntityType.Arc;

        public DPoint StartPoint => PointAtParam(StartParam);

        public DPoint EndPoint => PointAtParam(EndParam);

        internal virtual DPoint PointAtParam(double degrees)
        {
            return Point + new DPoint(Radius, 0, 0).Rotate(degrees);
        }
    }

    /// <summary>
    /// Point and RadPt are in the ellipse's own plane: X is mirrored where the extrusion points
    /// down, as for arcs and circles.
    /// </summary>
    public class CADEllipse : CADArc
    {
        public double Ratio = 1.0;
        public double Angle;
        public bool Closed;

        public override EntityType EntType => EntityType.Ellipse;

        /// <summary>
        /// The end of the major axis, relative to the centre.
        /// </summary>
        public DPoint RadPt
        {
            get { return new DPoint(Radius * Math.Cos(Angle), Radius * Math.Sin(Angle), 0); }
            set
            {
                Radius = value.Length;
                Angle = Math.Atan2(value.Y, value.X);
            }
        }

        internal override DPoint PointAtParam(double degrees)
        {
            double rd = CADMath.Radian(degrees);
            return Point + new DPoint(Radius * Math.Cos(rd), Radius * Ratio * Math.Sin(rd), 0).Rotate(Angle * 180.0 / Math.PI);
        }
    }

    public class CADSpline : CADEntity
    {
        public bool Closed;
        internal int Degree = 3;
        internal List<double> Knots = new List<double>();
        internal List<double> Weights = new List<double>();
        internal List<DPoint> Controls = new List<DPoint>();
        internal List<DPoint> Fits = new List<DPoint>();

        public override EntityType EntType => EntityType.Spline;

        public int FitCount => Fits.Count;

        public int ControlCount => Controls.Count;

        /// <summary>
        /// The curve sampled at eight points a knot span from its control points, knots and
        /// weights; a spline given by fit points alone gives those.
        /// </summary>
        public CADCollection<DPoint> PolyPoints
        {
            get
            {
                CADCollection<DPoint> points = new CADCollection<DPoint>();
                if (Controls.Count == 0)
                {
                    points.AddRange(Fits);
                    return points;
                }
                int n = Controls.Count;
                double t0 = Knots[Degree], t1 = Knots[n];
                int steps = 8 * (n - Degree);
                for (int s = 0; s <= steps; s++)
                {
                    points.Add(Evaluate(t0 + (t1 - t0) * s / steps));
                }
                return points;
            }
        }

        // de Boor's algorithm on the weighted control points.
        private DPoint Evaluate(double t)
        {
            int n = Controls.Count, p = Degree, k = p;
            while (k < n - 1 && t >= Knots[k + 1])
            {
                k++;
            }
            double[,] d = new double[p + 1, 4];
            for (int j = 0; j <= p; j++)
            {
                DPoint c = Controls[k - p + j];
                double w = Weights.Count == n ? Weights[k - p + j] : 1.0;
                d[j, 0] = c.X * w;
                d[j, 1] = c.Y * w;
                d[j, 2] = c.Z * w;
                d[j, 3] = w;
            }
            for (int r = 1; r <= p; r++)
            {
                for (int j = p; j >= r; j--)
                {
                    int i = k - p + j;
                    double a = (t - Knots[i]) / (Knots[i + p - r + 1] - Knots[i]);
                    for (int m = 0; m < 4; m++)
                    {
                        d[j, m] = (1 - a) * d[j - 1, m] + a * d[j, m];
                    }
                }
            }
            return new DPoint(d[p, 0] / d[p, 3], d[p, 1] / d[p, 3], d[p, 2] / d[p, 3]);
        }
    }

    public class CADVertex : CADEntity
    {
        public double Bulge;
        public int PolyFaceVertexIndex1;
        public int PolyFaceVertexIndex2;
        public int PolyFaceVertexIndex3;
        public int PolyFaceVertexIndex4;

        public override EntityType EntType => EntityType.Vertex_2D;
    }

    /// <summary>
    /// In a polyface mesh, MeshM is the number of vertex records and MeshN the number of face
    /// records that follow them.
    /// </summary>
    public class CADPolyLine : CADEntity
    {
        public CADCollection<CADEntity> Entities = new CADCollection<CADEntity>();
        public bool Closed;
        public bool IsPolyFaceMesh;
        public int MeshM;
        public int MeshN;

        public override EntityType EntType => EntityType.PolyLine;

        public int Count => Entities.Count;
    }

    public class CADText : CADEntity
    {
        public string Text = "";
        public double Height;
        public double XScale = 1.0;
        public double Rotation;

        public override EntityType EntType => EntityType.Text;

        /// <summary>
        /// The bounds of the text's rectangle: as long as height × width factor × characters, as
        /// high as its height, turned about the insertion point.
        /// </summary>
        public DRect Box
        {
            get
            {
                double w = Height * XScale * Text.Length;
                DRect box = new DRect { Min = Point, Max = Point };
                foreach (DPoint corner in new[] { new DPoint(w, 0, 0), new DPoint(0, Height, 0), new DPoint(w, Height, 0) })
                {
                    DPoint p = Point + corner.Rotate(Rotation);
                    box.Min = new DPoint(Math.Min(box.Min.X, p.X), Math.Min(box.Min.Y, p.Y), Point.Z);
                    box.Max = new DPoint(Math.Max(box.Max.X, p.X), Math.Max(box.Max.Y, p.Y), Point.Z);
                }
                return box;
            }
        }
    }

    public class CADBlock
    {
        internal string Name;
        public CADCollection<CADEntity> Entities = new CADCollection<CADEntity>();
        internal DPoint BasePoint;

        public int Count => Entities.Count;
    }

    public class CADInsert : CADEntity
    {
        public CADBlock Block;
        public double Angle;
        public DPoint Scale = new DPoint(1, 1, 1);
        internal string BlockName;

        public override EntityType EntType => EntityType.Insert;
    }

    public class CADMInsert : CADInsert
    {
        public int NumRows = 1;
        public int NumCols = 1;
        public double RowSpacing;
        public double ColSpacing;

        public override EntityType EntType => EntityType.MInsert;
    }

    /// <summary>
    /// A multi-line text: an insert whose block holds one CADText a line, the first line's top at
    /// the insertion point and lines 5/3 of the height apart.
    /// </summary>
    public class CADMText : CADInsert
    {
        internal string Text = "";
        internal double Height;

        public override EntityType EntType => EntityType.MText;

        internal void BuildBlock()
        {
            Block = new CADBlock();
            string[] lines = Text.Split(new[] { "\\P" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                CADText line = new CADText { Text = lines[i], Height = Height, Layer = Layer, OwnColor = OwnColor };
                line.Point = new DPoint(0, -Height * (1 + i * 5.0 / 3.0), 0);
                line.LineType.Clone(LineType);
                Block.Entities.Add(line);
            }
        }
    }

    public class CADLayout
    {
        public string Name;
        public CADCollection<CADEntity> Entities = new CADCollection<CADEntity>();

        public int Count => Entities.Count;

        public void AddEntity(CADEntity entity)
        {
            Entities.Add(entity);
        }
    }
}
