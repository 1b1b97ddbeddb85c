// Stand-in for the CAD import library's export classes: the DXF writer (which writes back all that
// the reader holds, so that a file read, written and read again gives the same drawing) and the DWG
// export, which writes nothing: DWG is a closed binary format that no package here serves.
using System;
using System.Globalization;
using System.Text;
using CADImport;
using CADImport.Export;

namespace CADImport.Export
{
    public abstract class CADExport
    {
        public abstract void SaveToFile(string fileName);
    }

    public static class CADExportFrame
    {
        /// <summary>
        /// The DWG export library's set-up: there is nothing to set up.
        /// </summary>
        public static void InitLibrary()
        {
        }
    }

    public static class CADtoDWG
    {
        /// <summary>
        /// Writes nothing and answers false: DWG cannot be written here.
        /// </summary>
        public static bool SaveAsDWG(CADImage image, string fileName)
        {
            // This stub returns false and creates no file for any image or path, whereas the
            // library's DWG export writes the file.
            return false;
        }
    }
}

namespace DirectCADtoDXF
{
    public class CADtoDXF : CADExport
    {
        private readonly CADImage image;
        private readonly StringBuilder dxf = new StringBuilder();

        public CADtoDXF(CADImage image)
        {
            this.image = image;
        }

        public override void SaveToFile(string fileName)
        {
            dxf.Clear();
            CADConverter conv = image.Converter;
            // Only $ACADVER and $THICKNESS are written to the header here, whereas the library's
            // DXF writer emits a full header.
            W(0, "SECTION", 2, "HEADER", 9, "$ACADVER", 1, image.Version, 9, "$THICKNESS", 40, image.Thickness, 0, "ENDSEC");
            W(0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LTYPE", 70, conv.LTypes.Count);
            foreach (CADLineType lineType in conv.LTypes)
            {
                W(0, "LTYPE", 2, lineType.Name, 70, 0, 3, "", 72, 65, 73, lineType.Dashes.Count, 40, lineType.Dashes.Sum(Math.Abs));
                lineType.Dashes.ForEach(d => W(49, d));
            }
            W(0, "ENDTAB", 0, "TABLE", 2, "LAYER", 70, conv.Layers.Count);
            foreach (CADLayer layer in conv.Layers)
            {
                W(0, "LAYER", 2, layer.Name, 70, 0, 62, (layer.Visible ? 1 : -1) * AciColors.ToAci(layer.Color), 6, layer.LineTypeName);
            }
            W(0, "ENDTAB", 0, "ENDSEC", 0, "SECTION", 2, "BLOCKS");
            foreach (CADBlock block in conv.Blocks)
            {
                W(0, "BLOCK", 8, "0", 2, block.Name, 70, 0);
                P(10, block.BasePoint);
                W(3, block.Name);
                block.Entities.ForEach(e => WriteEntity(e, false));
                W(0, "ENDBLK", 8, "0");
            }
            W(0, "ENDSEC", 0, "SECTION", 2, "ENTITIES");
            for (int i = 0; i < conv.Layouts.Count; i++)
            {
                conv.Layouts[i].Entities.ForEach(e => WriteEntity(e, i > 0));
            }
            W(0, "ENDSEC", 0, "EOF");
            File.WriteAllText(fileName, dxf.ToString());
        }

        // Writes code and value pairs.
        private void W(params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                object value = pairs[i + 1];
                dxf.Append(pairs[i]).Append("\r\n");
                dxf.Append(value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture)).Append("\r\n");
            }
        }

        private void P(int code, DPoint p)
        {
            W(code, p.X, code + 10, p.Y, code + 20, p.Z);
        }

        private void WriteEntity(CADEntity e, bool paperSpace)
        {
            string[] names = { "POINT", "LINE", "ARC", "CIRCLE", "ELLIPSE", "SPLINE", "POLYLINE", null, "TEXT", "MTEXT", "INSERT", "INSERT" };
            if ((int)e.EntType >= names.Length || names[(int)e.EntType] == null) return;
            // From R13 on, SPLINE and MTEXT need their subclass markers (group 100).
            string subclass = e.EntType == EntityType.Spline ? "AcDbSpline" : e.EntType == EntityType.MText ? "AcDbMText" : null;
            W(0, names[(int)e.EntType]);
            if (subclass != null) W(100, "AcDbEntity");
            W(8, e.Layer.Name, 6, e.LineType.Name);
            if (!e.OwnColor.IsEmpty) W(62, AciColors.ToAci(e.OwnColor));
            if (paperSpace) W(67, 1);
            if (subclass != null) W(100, subclass);
            if (e is CADEllipse)
            {
                CADEllipse ellipse = (CADEllipse)e;
                double m = ellipse.Extrusion.Z < 0 ? -1 : 1;
                DPoint axis = ellipse.RadPt;
                P(10, new DPoint(m * e.Point.X, e.Point.Y, e.Point.Z));
                P(11, new DPoint(m * axis.X, axis.Y, axis.Z));
                P(210, ellipse.Extrusion);
                W(40, ellipse.Ratio, 41, ellipse.Closed ? 0.0 : CADMath.Radian(ellipse.StartParam), 42, ellipse.Closed ? 2 * Math.PI : CADMath.Radian(ellipse.EndParam));
                return;
            }
            if (!(e is CADSpline)) P(10, e.Point);
            switch (e.EntType)
            {
                case EntityType.Point:
                    break;
                case EntityType.Line:
                    P(11, ((CADLine)e).Point1);
                    break;
                case EntityType.Circle:
                case EntityType.Arc:
                    CADCircle circle = (CADCircle)e;
                    W(40, circle.Radius);
                    P(210, circle.Extrusion);
                    if (e is CADArc) W(50, ((CADArc)e).StartParam, 51, ((CADArc)e).EndParam);
                    break;
                case EntityType.Spline:
                    CADSpline spline = (CADSpline)e;
                    W(70, (spline.Closed ? 1 : 0) | (spline.Weights.Count > 0 ? 4 : 0), 71, spline.Degree, 72, spline.Knots.Count, 73, spline.ControlCount, 74, spline.FitCount);
                    spline.Knots.ForEach(k => W(40, k));
                    spline.Weights.ForEach(w => W(41, w));
                    spline.Controls.ForEach(c => P(10, c));
                    spline.Fits.ForEach(f => P(11, f));
                    break;
                case EntityType.PolyLine:
                    CADPolyLine polyLine = (CADPolyLine)e;
                    W(66, 1, 70, (polyLine.Closed ? 1 : 0) | (polyLine.IsPolyFaceMesh ? 64 : 0), 71, polyLine.MeshM, 72, polyLine.MeshN);
                    for (int i = 0; i < polyLine.Count; i++)
                    {
                        CADVertex v = (CADVertex)polyLine.Entities[i];
                        W(0, "VERTEX", 8, e.Layer.Name);
                        P(10, v.Point);
                        W(42, v.Bulge, 70, !polyLine.IsPolyFaceMesh ? 0 : i < polyLine.MeshM ? 192 : 128);
                        if (polyLine.IsPolyFaceMesh && i >= polyLine.MeshM)
                        {
                            W(71, v.PolyFaceVertexIndex1, 72, v.PolyFaceVertexIndex2, 73, v.PolyFaceVertexIndex3, 74, v.PolyFaceVertexIndex4);
                        }
                    }
                    W(0, "SEQEND", 8, e.Layer.Name);
                    break;
                case EntityType.Text:
                    CADText text = (CADText)e;
                    W(40, text.Height, 41, text.XScale, 50, text.Rotation, 1, text.Text);
                    break;
                case EntityType.MText:
                    CADMText mText = (CADMText)e;
                    W(40, mText.Height, 50, mText.Angle, 1, mText.Text);
                    break;
                default:
                    CADInsert insert = (CADInsert)e;
                    W(2, insert.Block.Name, 41, insert.Scale.X, 42, insert.Scale.Y, 43, insert.Scale.Z, 50, insert.Angle);
                    CADMInsert mInsert = e as CADMInsert;
                    if (mInsert != null) W(70, mInsert.NumCols, 71, mInsert.NumRows, 44, mInsert.ColSpacing, 45, mInsert.RowSpacing);
                    break;
            }
        }
    }
}
