/*
 * Builds a new CADImage from a pattern collection's points, lines, arcs, circles, ellipses,
 * rectangles and triangles, plus one text per dimension when dimensions are given, then writes it
 * with the DXF or DWG writer chosen by type. Every shape passes through Add, which sets its
 * position, layer, line type and colour, loads it into the image's converter and adds it to the
 * first layout. doOutput starts a new image on each call.
 */
using System;
using System.Drawing;
using CADImport;
using CADImport.Export;

namespace CadNetCSharpWrapper
{
    /// <summary>
    /// Builds a new drawing from a pattern collection (and annotations as texts) and writes it as
    /// DXF or DWG.
    /// </summary>
    public class DxfDwgCreator
    {
        private readonly CadNetCS.PatternCollection patterns;
        /// <summary>
        /// Null when the four-argument constructor is used; doOutput then adds no texts.
        /// </summary>
        private readonly CadNetCS.DimensionCollection dims;
        private readonly string outFileName;
        /// <summary>
        /// Compared ignoring case with "dxf" and "dwg"; any other value makes doOutput write
        /// nothing and return false.
        /// </summary>
        private readonly string type;
        /// <summary>
        /// Null or empty keeps the new image's default version.
        /// </summary>
        private readonly string version;
        private CADImage image;

        public DxfDwgCreator(CadNetCS.PatternCollection patterns, CadNetCS.DimensionCollection dims, string outFileName, string type, string version)
        {
            this.patterns = patterns;
            this.dims = dims;
            this.outFileName = outFileName;
            this.type = type;
            this.version = version;
        }

        public DxfDwgCreator(CadNetCS.PatternCollection patterns, string outFileName, string type, string version)
            : this(patterns, null, outFileName, type, version)
        {
        }

        /// <summary>
        /// Writes the drawing: "dxf" through the DXF writer, "dwg" through the DWG writer. Returns
        /// whether a file was written.
        /// </summary>
        public bool doOutput()
        {
            // A fresh image per call keeps entities from an earlier call out of this output.
            image = new CADImage();
            image.InitialNewImage();
            if (!string.IsNullOrEmpty(version))
            {
                image.Version = version;
            }

            foreach (CadNetCS.PatternPoint p in patterns.points)
            {
                Add(new CADPoint(), At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            foreach (CadNetCS.PatternLine p in patterns.lines)
            {
                // The line runs from the origin (Point) to origin plus (dx, dy) (Point1).
                Add(new CADLine { Point1 = At(p.origin, p.dx, p.dy) }, At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            // Pattern angles are radians, counter-clockwise by moveAngle from startAngle.
            foreach (CadNetCS.PatternArc p in patterns.arcs)
            {
                // Degrees wraps each end into [0, 360): startAngle π/2 with moveAngle π gives
                // StartParam 90 and EndParam 270.
                CADArc arc = new CADArc { Radius = p.radius, StartParam = Degrees(p.startAngle), EndParam = Degrees(p.startAngle + p.moveAngle) };
                Add(arc, At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            foreach (CadNetCS.PatternCircle p in patterns.circles)
            {
                Add(new CADCircle { Radius = p.radius }, At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            // Length and width are the full axes.
            foreach (CadNetCS.PatternEllipse p in patterns.ellipses)
            {
                // RadPt is the half-axis vector along angle (radians) and Ratio is width over
                // length: length 10, width 4, angle 0 give RadPt (5, 0, 0) and Ratio 0.4.
                CADEllipse ellipse = new CADEllipse { RadPt = new DPoint(p.length / 2 * Math.Cos(p.angle), p.length / 2 * Math.Sin(p.angle), 0), Ratio = p.width / p.length, EndParam = 360, Closed = true };
                Add(ellipse, At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            // Rectangles and triangles are closed outlines centred on the origin, turned by angle.
            foreach (CadNetCS.PatternRectangle p in patterns.rectangles)
            {
                // Corners go lower-left, lower-right, upper-right, upper-left: length 4 and width
                // 2 give (-2,-1), (2,-1), (2,1), (-2,1) before turning and moving.
                CADPolyLine outline = Outline(p.origin, p.angle, -p.length / 2, -p.width / 2, p.length / 2, -p.width / 2, p.length / 2, p.width / 2, -p.length / 2, p.width / 2);
                Add(outline, At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            foreach (CadNetCS.PatternTriangle p in patterns.triangles)
            {
                // Base corners at ±width/2 on y = -height/2, apex at (0, height/2).
                CADPolyLine outline = Outline(p.origin, p.angle, -p.width / 2, -p.height / 2, p.width / 2, -p.height / 2, 0, p.height / 2);
                Add(outline, At(p.origin, 0, 0), p.layerName, p.lineTypeName, p.colorName);
            }
            if (dims != null)
            {
                foreach (CadNetCS.Dimension dim in dims.dimList)
                {
                    AddText(dim);
                }
            }

            if (string.Equals(type, "dxf", StringComparison.OrdinalIgnoreCase))
            {
                new DirectCADtoDXF.CADtoDXF(image).SaveToFile(outFileName);
                return true;
            }
            if (string.Equals(type, "dwg", StringComparison.OrdinalIgnoreCase))
            {
                CADExportFrame.InitLibrary();
                return CADtoDWG.SaveAsDWG(image, outFileName);
            }
            return false;
        }

        /// <summary>
        /// A text whose box is centred on textPt, turned by its NOTE type.
        /// </summary>
        private void AddText(CadNetCS.Dimension dim)
        {
            // A null text becomes empty and a zero aspect becomes 1, so the text keeps its full
            // width.
            CADText text = new CADText { Text = dim.text ?? "", Height = dim.textHeight, XScale = dim.textAspect == 0 ? 1 : dim.textAspect };
            // Dimension types other than NOTE90, NOTE180 and NOTE270 give rotation 0.
            text.Rotation = dim.type == CadNetCS.NOTE90 ? 90 : dim.type == CadNetCS.NOTE180 ? 180 : dim.type == CadNetCS.NOTE270 ? 270 : 0;
            DPoint centre = At(dim.textPt, 0, 0);
            text.Point = centre;
            // Point is set to textPt first so Box is measured there; the final point is textPt
            // minus (box centre minus textPt). For textPt (10, 10) and box centre (15, 11) it
            // becomes (5, 9), putting the box centre on textPt.
            Add(text, centre.Offset(text.Box.Center.Offset(centre, false), false), dim.layername, dim.lineTypeName, dim.colorName);
        }

        private void Add(CADEntity entity, DPoint point, string layerName, string lineTypeName, string colorName)
        {
            entity.Point = point;
            // An empty layer name uses layer "0"; an empty line type uses "ByLayer".
            entity.Layer = image.Converter.LayerByName(string.IsNullOrEmpty(layerName) ? "0" : layerName);
            entity.SetLType(image.Converter.LTypeByName(string.IsNullOrEmpty(lineTypeName) ? "ByLayer" : lineTypeName));
            // Only a known colour name is applied; null, empty or unknown names leave the entity's
            // default colour.
            Color color = Color.FromName(colorName ?? "");
            if (color.IsKnownColor)
            {
                entity.Color = color;
            }
            image.Converter.Loads(entity);
            image.Layouts[0].AddEntity(entity);
        }

        private static CADPolyLine Outline(CadNetCS.DPoint2d origin, double angle, params double[] xy)
        {
            CADPolyLine outline = new CADPolyLine { Closed = true };
            for (int i = 0; i < xy.Length; i += 2)
            {
                // angle (radians) becomes degrees for Rotate; each corner turns about (0, 0)
                // before the origin is added, so the outline turns about its own centre.
                outline.Entities.Add(new CADVertex { Point = new DPoint(xy[i], xy[i + 1], 0).Rotate(angle * 180.0 / Math.PI) + At(origin, 0, 0) });
            }
            return outline;
        }

        private static DPoint At(CadNetCS.DPoint2d origin, double dx, double dy)
        {
            return new DPoint(origin.X + dx, origin.Y + dy, 0);
        }

        private static double Degrees(double radians)
        {
            // C# % keeps the sign, so negatives get 360 added: -π/2 gives -90, then 270; 2π gives
            // 0.
            double degrees = radians * 180.0 / Math.PI % 360.0;
            return degrees < 0 ? degrees + 360.0 : degrees;
        }
    }
}
