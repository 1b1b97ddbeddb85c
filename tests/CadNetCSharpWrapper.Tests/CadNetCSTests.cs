/*
 * Runs CadNetCS end to end on two DXF files kept in a data folder beside the test assembly,
 * covering layer and line-type JSON, pattern and dimension JSON, conversion, export and layouts.
 * Most tests read a file through GetPatternsAndDims and write it back through a convert or export
 * call into a per-test temporary folder. They then read the written file again and compare both
 * readings shape by shape within a fixed tolerance. The spline flag, the spline list and the last
 * file's thickness are shared across CadNetCS instances, so a reading made through one instance
 * shows through another, and the thickness and spline tests rely on this.
 */
using CadNetCSharpWrapper;
using Newtonsoft.Json;
using Xunit;
using static CadNetCSharpWrapper.CadNetCS;

namespace CadNetCSharpWrapper.Tests
{
    // One class: CadNetCS keeps its spline and bend state in statics, so these tests run one at a time.
    public class CadNetCSTests : IDisposable
    {
        /// <summary>
        /// Absolute tolerance for the Near comparisons and for the zero check in Turn.
        /// </summary>
        private const double Tol = 1e-6;
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test writes into its own
        /// folder, named by a fresh GUID, and Dispose removes it.
        /// </summary>
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "cadnet-" + Guid.NewGuid().ToString("N"));

        public CadNetCSTests()
        {
            Directory.CreateDirectory(outDir);
            // The spline test switches this static flag, so it is reset here; this keeps spline
            // pieces among the pattern lines, which the count of 19 lines for shapes.dxf assumes.
            EntityExporter.isStoreSplineAlone = false;
        }

        public void Dispose()
        {
            Directory.Delete(outDir, true);
        }

        private static string Data(string name)
        {
            // Input files are looked up under the directory the test assembly runs from, so they
            // must be copied there with the build.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        private string Out(string name)
        {
            return Path.Combine(outDir, name);
        }

        /// <summary>
        /// Uses a new CadNetCS and asserts success before decoding, so a failed read stops the test
        /// here rather than later, at a bad JSON string.
        /// </summary>
        private static PatternCollection Read(string file, out DimensionCollection dims)
        {
            Assert.True(new CadNetCS().GetPatternsAndDims(out string patterns, out string dimensions, file));
            dims = DimensionCollection.fromJsonString(dimensions);
            return PatternCollection.fromJsonString(patterns);
        }

        private static void Near(double expected, double actual)
        {
            Assert.InRange(actual, expected - Tol, expected + Tol);
        }

        private static void Near(double x, double y, DPoint2d p)
        {
            Near(x, p.X);
            Near(y, p.Y);
        }

        /// <summary>
        /// Brings an angle into [0, 2π) so that start angles differing by whole turns compare
        /// equal. C#'s % keeps the dividend's sign, so -π/2 stays -π/2 and then becomes 3π/2, while
        /// 5π/2 gives π/2.
        /// </summary>
        private static double Turn(double radians)
        {
            double r = radians % (2 * Math.PI);
            // Remainders less than Tol below zero are kept: -1e-9 stays near 0 instead of becoming
            // nearly 2π, which would no longer match a start angle of 0.
            return r < -Tol ? r + 2 * Math.PI : r;
        }

        /// <summary>
        /// Compares what every pattern kind shares: the origin within Tol, and the layer, line-type
        /// and colour names exactly. The first argument is the expected one.
        /// </summary>
        private static void SameBase(PatternBase a, PatternBase b)
        {
            Near(a.origin.X, a.origin.Y, b.origin);
            Assert.Equal(a.layerName, b.layerName);
            Assert.Equal(a.lineTypeName, b.lineTypeName);
            Assert.Equal(a.colorName, b.colorName);
        }

        /// <summary>
        /// Shapes are matched by index within each kind, so both readings must list each kind in
        /// the same order. Only points, lines, arcs, circles, ellipses and dimensions are compared.
        /// </summary>
        private static void SameShapes(PatternCollection p1, DimensionCollection d1, PatternCollection p2, DimensionCollection d2)
        {
            // The six counts go into one array so that a mismatch reports all of them at once;
            // equal counts also keep the index loops below in range.
            Assert.Equal(new[] { p1.points.Count, p1.lines.Count, p1.arcs.Count, p1.circles.Count, p1.ellipses.Count, d1.dimList.Count },
                new[] { p2.points.Count, p2.lines.Count, p2.arcs.Count, p2.circles.Count, p2.ellipses.Count, d2.dimList.Count });
            for (int i = 0; i < p1.points.Count; i++)
            {
                SameBase(p1.points[i], p2.points[i]);
            }
            for (int i = 0; i < p1.lines.Count; i++)
            {
                SameBase(p1.lines[i], p2.lines[i]);
                Near(p1.lines[i].dx, p2.lines[i].dx);
                Near(p1.lines[i].dy, p2.lines[i].dy);
            }
            for (int i = 0; i < p1.arcs.Count; i++)
            {
                SameBase(p1.arcs[i], p2.arcs[i]);
                Near(p1.arcs[i].radius, p2.arcs[i].radius);
                // The start angle is compared after Turn, while the sweep must agree as it stands.
                Near(Turn(p1.arcs[i].startAngle), Turn(p2.arcs[i].startAngle));
                Near(p1.arcs[i].moveAngle, p2.arcs[i].moveAngle);
            }
            for (int i = 0; i < p1.circles.Count; i++)
            {
                SameBase(p1.circles[i], p2.circles[i]);
                Near(p1.circles[i].radius, p2.circles[i].radius);
            }
            for (int i = 0; i < p1.ellipses.Count; i++)
            {
                SameBase(p1.ellipses[i], p2.ellipses[i]);
                Near(p1.ellipses[i].length, p2.ellipses[i].length);
                Near(p1.ellipses[i].width, p2.ellipses[i].width);
                Near(p1.ellipses[i].angle, p2.ellipses[i].angle);
            }
            for (int i = 0; i < d1.dimList.Count; i++)
            {
                Dimension a = d1.dimList[i], b = d2.dimList[i];
                Assert.Equal(new object[] { a.type, a.text, a.layername, a.colorName }, new object[] { b.type, b.text, b.layername, b.colorName });
                Near(a.textPt.X, a.textPt.Y, b.textPt);
                Near(a.textHeight, b.textHeight);
            }
        }

        [Fact]
        public void TwoLayerDrawing_GoesThroughLayersPatternsAndExportBackToTheSameShapes()
        {
            CadNetCS cad = new CadNetCS();
            // Layers are expected in table order, each with its line type; line-type names are
            // expected in capitals.
            Assert.True(cad.GetLayerLineType(out string layers, out string lineTypes, Data("shapes.dxf")));
            LayerList layerList = JsonConvert.DeserializeObject<LayerList>(layers);
            Assert.Equal(new[] { "0", "CUT", "MARK" }, layerList.layerList.Select(l => l.layerName));
            Assert.Equal("DASHED", layerList.layerList[2].lineType);
            Assert.Equal(new[] { "CONTINUOUS", "DASHED" }, JsonConvert.DeserializeObject<LineTypeList>(lineTypes).lineTypeList.Select(l => l.lineTypeName));

            Assert.True(cad.GetPatternsAndDims(out string patterns, out string dims, Data("shapes.dxf")));
            PatternCollection p1 = PatternCollection.fromJsonString(patterns);
            DimensionCollection d1 = DimensionCollection.fromJsonString(dims);
            // 2 lines, 16 spline pieces and the insert's line; 2 arcs and the insert's; a circle
            // and the insert's; the text and the insert's.
            Assert.Equal(new[] { 19, 3, 2, 2 }, new[] { p1.lines.Count, p1.arcs.Count, p1.circles.Count, d1.dimList.Count });

            // Writes both JSON strings back to DXF with an empty version argument. Reading that
            // file must then give the same shapes as the first reading.
            Assert.True(cad.ExportDxfDwgA(patterns, dims, Out("back.dxf"), "dxf", ""));
            PatternCollection p2 = Read(Out("back.dxf"), out DimensionCollection d2);
            SameShapes(p1, d1, p2, d2);
        }

        [Fact]
        public void ConvertDwgDxf_WritesDxfThatReadsBackAlike_AndAnswersFalseForDwg()
        {
            CadNetCS cad = new CadNetCS();
            foreach (string name in new[] { "shapes.dxf", "more.dxf" })
            {
                // err is passed as the assertion message, so a failed conversion shows the
                // wrapper's error text.
                Assert.True(cad.ConvertDwgDxf(Data(name), Out(name), out string err), err);
                Assert.True(cad.GetLayerLineType(out string layers1, out string lineTypes1, Data(name)));
                Assert.True(cad.GetLayerLineType(out string layers2, out string lineTypes2, Out(name)));
                // Layer and line-type JSON are compared as exact strings, so names, order, colours
                // and visibility must all survive the conversion.
                Assert.Equal(layers1, layers2);
                Assert.Equal(lineTypes1, lineTypes2);
                PatternCollection p1 = Read(Data(name), out DimensionCollection d1);
                PatternCollection p2 = Read(Out(name), out DimensionCollection d2);
                SameShapes(p1, d1, p2, d2);
            }

            // SPLINE and MTEXT carry their subclass markers, which other DXF readers need.
            string written = File.ReadAllText(Out("more.dxf"));
            foreach (string entity in new[] { "Spline", "MText" })
            {
                // Each pattern finds the entity's name line, the AcDbEntity marker and the layer's
                // code 8, then lazily skips whole lines up to the first subclass marker. '.' never
                // matches a line feed, so each '.*' stays within one line; the pattern expects CR
                // LF line ends.
                Assert.Matches("0\r\n" + entity.ToUpper() + "\r\n100\r\nAcDbEntity\r\n8\r\n.*\r\n(.*\r\n)*?100\r\nAcDb" + entity + "\r\n", written);
            }

            // Converting to a .dwg name must fail, with an empty error text and no file written.
            Assert.False(cad.ConvertDwgDxf(Data("shapes.dxf"), Out("shapes.dwg"), out string dwgErr));
            Assert.Equal("", dwgErr);
            Assert.False(File.Exists(Out("shapes.dwg")));
        }

        [Fact]
        public void LoadFile_LoadsDxf_AndReportsAMissingFile()
        {
            CadNetCS cad = new CadNetCS();
            Assert.True(cad.LoadFile(Data("shapes.dxf"), out string err));
            Assert.Equal("", err);
            Assert.False(cad.LoadFile(Data("missing.dxf"), out err));
            Assert.Contains("FileNotFoundException", err);
        }

        [Fact]
        public void GetLayerLineType_GivesColourNamesAndHidesNegativeColourLayers()
        {
            Assert.True(new CadNetCS().GetLayerLineType(out string layers, out string lineTypes, Data("more.dxf")));
            List<Layer> list = JsonConvert.DeserializeObject<LayerList>(layers).layerList;
            // Colours read as System.Drawing's Color.ToString text of a known colour, such as
            // "Color [White]". The layer with a negative colour number is the one listed as not
            // visible.
            Assert.Equal(new[] { "0/Color [White]/True", "PART/Color [Yellow]/True", "HIDDEN/Color [Lime]/False" },
                list.Select(l => l.layerName + "/" + l.color + "/" + l.visible));
            // The whole JSON is compared character for character: a single line type with an empty
            // description.
            Assert.Equal("{\"lineTypeList\":[{\"lineTypeName\":\"CONTINUOUS\",\"lineTypeDes\":\"\"}]}", lineTypes);
        }

        [Fact]
        public void GetPatternsAndDims_CarriesArcsCirclesAndAnInsertThroughTheirTransforms()
        {
            PatternCollection p = Read(Data("shapes.dxf"), out DimensionCollection d);
            // The mirrored arc (extrusion -Z) at (-2, 1) from 0° to 90° lies at (2, 1) from 90° to 180°.
            Near(2, 1, p.arcs[1].origin);
            // Pattern angles are in radians, and moveAngle is the sweep: starting at π/2 and
            // sweeping π/2 ends at 180°.
            Near(Math.PI / 2, p.arcs[1].startAngle);
            Near(Math.PI / 2, p.arcs[1].moveAngle);
            Assert.Equal("Lime", p.lines[1].colorName);
            Assert.Equal("Blue", p.circles[0].colorName);
            // The insert at (20, 0), turned 90° and scaled 2, on layer CUT.
            PatternLine line = p.lines[18];
            Near(20, 0, line.origin);
            Assert.Equal(new object[] { 0.0, 4.0, "CUT" }, new object[] { Math.Round(line.dx, 9), Math.Round(line.dy, 9), line.layerName });
            Near(20, 2, p.arcs[2].origin);
            Near(2, p.arcs[2].radius);
            Near(Math.PI / 2, p.arcs[2].startAngle);
            Near(18, 2, p.circles[1].origin);
            Near(0.5, p.circles[1].radius);
            Assert.Equal("CUT", p.circles[1].layerName);
            // Texts sit at their box centres: the block's "B" (height 0.5) turns with the insert.
            Near(2.25, 1.25, d.dimList[0].textPt);
            Assert.Equal(NOTE, d.dimList[0].type);
            Near(15.5, 0.5, d.dimList[1].textPt);
            // Height 1 is the block text's 0.5 doubled by the insert's scale of 2.
            Near(1, d.dimList[1].textHeight);
            Assert.Equal(NOTE90, d.dimList[1].type);
        }

        [Fact]
        public void GetPatternsAndDims_SplitsEllipsesPolylinesAndMeshes_AndSkipsHiddenLayers()
        {
            PatternCollection p = Read(Data("more.dxf"), out DimensionCollection d);
            Assert.DoesNotContain(p.lines, l => l.layerName == "HIDDEN" || l.origin.X == 50);
            Near(70, 70, Assert.Single(p.points).origin);
            PatternEllipse ellipse = Assert.Single(p.ellipses);
            // Compared exactly, not within Tol.
            Assert.Equal(new[] { 8.0, 4.0, 0.0 }, new[] { ellipse.length, ellipse.width, ellipse.angle });
            // The elliptical arc (major axis 2 upwards, ratio 0.5, 0° to 90°) in 6° pieces from (10, 2) to (9, 0).
            List<PatternLine> pieces = p.lines.Take(15).ToList();
            // 90° in 6° steps gives the 15 pieces taken. The start (10, 2) is the centre (10, 0)
            // plus the major axis. At 90° the end is the centre plus the minor axis, half of 2 at
            // ratio 0.5, turned 90° from the major axis: (9, 0).
            Near(10, 2, pieces[0].origin);
            Near(9, pieces[14].origin.X + pieces[14].dx);
            Near(0, pieces[14].origin.Y + pieces[14].dy);
            Assert.All(pieces, l => Assert.Equal("Continuous", l.lineTypeName));
            // Bulge 1 from (0, 20) to (2, 20) turns below the chord; bulge -1 from (10, 20) to (12, 20) above it.
            Near(1, 20, p.arcs[0].origin);
            // A bulge of 1 is a half circle, so the radius is half the chord of 2 and the centre
            // is the chord's midpoint. The arc starts at π and sweeps π, passing through 3π/2.
            Assert.Equal(new[] { 1.0, Math.PI, Math.PI }, new[] { p.arcs[0].radius, p.arcs[0].startAngle, p.arcs[0].moveAngle });
            Near(11, 20, p.arcs[1].origin);
            // The bulge -1 arc keeps the same sweep but starts at 0, passing through π/2.
            Assert.Equal(new[] { 0.0, Math.PI }, new[] { p.arcs[1].startAngle, p.arcs[1].moveAngle });
            // These three are the polyline's straight sides: up from (2, 20), across to (0, 22),
            // then the closing side back down to the first vertex at (0, 20).
            Assert.Equal(new[] { "2,20,0,2", "2,22,-2,0", "0,22,0,-2" }, p.lines.Skip(15).Take(3).Select(l => $"{l.origin.X},{l.origin.Y},{l.dx},{l.dy}"));
            // Two triangle faces of the mesh: their sides, the shared diagonal twice.
            Assert.Equal(new[] { "20,20,2,0", "22,20,0,2", "20,20,2,2", "20,20,2,2", "22,22,-2,0", "20,20,0,2" },
                p.lines.Skip(18).Take(6).Select(l => $"{l.origin.X},{l.origin.Y},{l.dx},{l.dy}"));
            // Their "Continuous" pieces leave the drawing's own line types as read.
            CadNetCS cad = new CadNetCS();
            Assert.True(cad.GetPatternsAndDims(out _, out _, Data("more.dxf")));
            Assert.All(cad.GetCurrentLayout().Entities, e => Assert.Equal("ByLayer", e.LineType.Name));
        }

        [Fact]
        public void GetPatternsAndDims_PlacesMTextLinesAndRepeatsInsertsAndMInsertCells()
        {
            PatternCollection p = Read(Data("more.dxf"), out DimensionCollection d);
            // MTEXT "AB\PCD" at (0, -10), turned 90°: one text a line.
            Assert.Equal(new[] { "AB", "CD", "N", "N" }, d.dimList.Select(x => x.text));
            // \P in MTEXT starts a new paragraph, which is why "AB\PCD" yields the two texts AB
            // and CD.
            Near(0.5, -9, d.dimList[0].textPt);
            Near(1 + 7.0 / 6, -9, d.dimList[1].textPt);
            Assert.Equal(NOTE90, d.dimList[1].type);
            // The block NEST is inserted at (100, 0) and, turned 90°, at (200, 0): each insert carries its text.
            Near(100.5, 0.5, d.dimList[2].textPt);
            // The block text sits at (0.5, 0.5) from the base point. Turned 90°, that offset
            // becomes (-0.5, 0.5), so at (200, 0) the text lands on (199.5, 0.5).
            Near(199.5, 0.5, d.dimList[3].textPt);
            Assert.Equal(new[] { NOTE, NOTE90 }, new[] { d.dimList[2].type, d.dimList[3].type });
            // The MINSERT of a unit square, 2 rows 3 apart and 3 columns 5 apart, from (60, 0).
            List<PatternLine> cells = p.lines.Where(l => l.origin.X >= 60 && l.origin.X < 80).ToList();
            // 2 rows by 3 columns give 6 unit squares of 4 sides each: 24 lines.
            Assert.Equal(24, cells.Count);
            // Keeping only x values divisible by 5 leaves the cells' left sides at 60, 65 and 70;
            // the right sides start at 61, 66 and 71.
            Assert.Equal(new[] { 60.0, 65, 70 }, cells.Select(l => l.origin.X).Where(x => x % 5 == 0).Distinct().OrderBy(x => x));
            // With rows 3 apart, sides start at y 0 and 1 in the first row and at 3 and 4 in the
            // second.
            Assert.Equal(new[] { 0.0, 1, 3, 4 }, cells.Select(l => l.origin.Y).Distinct().OrderBy(y => y));
            Assert.All(cells, l => Assert.Equal("0", l.layerName));
            // NEST holds a 2-column MINSERT of the square: inside the turned insert its cells run up
            // along +Y, and its lines take the insert's layer.
            List<PatternLine> turned = p.lines.Where(l => l.origin.X > 150).ToList();
            // x above 150 selects only the turned insert at (200, 0) and leaves out the one at
            // (100, 0). Its 2 cells of 4 sides give 8 lines.
            Assert.Equal(8, turned.Count);
            Assert.All(turned, l =>
            {
                // Turned 90°, each square's x range 0 to 1 maps to 199 to 200, and the column
                // spacing runs along +Y.
                Assert.InRange(l.origin.X, 199 - Tol, 200 + Tol);
                Assert.InRange(l.origin.Y, -Tol, 3 + Tol);
                Assert.Equal("PART", l.layerName);
            });
        }

        [Fact]
        public void GetSplineList_HoldsEachSplineApartOnlyWhenAsked_AndClears()
        {
            CadNetCS cad = new CadNetCS();
            cad.SetIsStoreSplineAlone(true);
            // The flag is set on cad, but Read uses another instance and the list still fills,
            // because the setting is shared.
            PatternCollection kept = Read(Data("more.dxf"), out _);
            Assert.True(cad.GetSplineList(out string json));
            List<PatternCollection> splines = JsonConvert.DeserializeObject<List<PatternCollection>>(json);
            // The fit-point spline gives its 2 chords; the rational quarter circle about (40, 0) 8 pieces on it.
            Assert.Equal(new[] { 2, 8 }, splines.Select(s => s.lines.Count));
            Assert.All(splines[1].lines, l =>
            {
                // Both ends of every piece lie at distance 1 from (40, 0), so each piece is a
                // chord of the unit circle.
                Near(1, Math.Sqrt((l.origin.X - 40) * (l.origin.X - 40) + l.origin.Y * l.origin.Y));
                Near(1, Math.Sqrt((l.origin.X + l.dx - 40) * (l.origin.X + l.dx - 40) + (l.origin.Y + l.dy) * (l.origin.Y + l.dy)));
            });
            // 64 is the 74 lines of the later reading minus the 2 + 8 spline pieces held apart.
            Assert.Equal(64, kept.lines.Count);

            cad.ClearSplineList();
            Assert.False(cad.GetSplineList(out json));
            Assert.Equal("", json);

            cad.SetIsStoreSplineAlone(false);
            Assert.Equal(74, Read(Data("more.dxf"), out _).lines.Count);
            Assert.True(cad.GetSplineList(out json));
            // With the flag off, the list still has entries, but each collection in it holds
            // nothing.
            Assert.All(JsonConvert.DeserializeObject<List<PatternCollection>>(json), s => Assert.Equal(0, s.Count));
        }

        [Fact]
        public void GetDxfThickness_GivesTheHeaderThickness_AndFalseWhereThereIsNone()
        {
            CadNetCS cad = new CadNetCS();
            Read(Data("shapes.dxf"), out _);
            // cad itself read nothing; the 1.5 is the header thickness of shapes.dxf, kept from
            // the last Read.
            Assert.True(cad.GetDxfThickness(out float thickness));
            Assert.Equal(1.5f, thickness);
            Read(Data("more.dxf"), out _);
            // more.dxf has no header thickness, so the result is false and 0, not the 1.5 left by
            // the earlier read.
            Assert.False(cad.GetDxfThickness(out thickness));
            Assert.Equal(0f, thickness);
        }

        [Fact]
        public void ExportDxfDwgA_WritesEllipsesPointsAndTurnedTexts_UnderTheGivenVersion()
        {
            CadNetCS cad = new CadNetCS();
            Assert.True(cad.GetPatternsAndDims(out string patterns, out string dims, Data("more.dxf")));
            Assert.True(cad.ExportDxfDwgA(patterns, dims, Out("more.dxf"), "dxf", "AC1015"));
            // The version argument becomes the header's $ACADVER value, written under group code 1
            // with CR LF line ends.
            Assert.Contains("$ACADVER\r\n1\r\nAC1015\r\n", File.ReadAllText(Out("more.dxf")));
            PatternCollection p2 = Read(Out("more.dxf"), out DimensionCollection d2);
            SameShapes(PatternCollection.fromJsonString(patterns), DimensionCollection.fromJsonString(dims), p2, d2);
        }

        [Fact]
        public void ExportDxfDwg_DrawsRectanglesAndTrianglesAsOutlines_AndWritesNoDwg()
        {
            PatternCollection p = new PatternCollection();
            // Angles are in radians: π/2 turns the rectangle so that its length runs along Y.
            p.rectangles.Add(new PatternRectangle { origin = new DPoint2d(10, 10), length = 4, width = 2, angle = Math.PI / 2, layerName = "R" });
            p.triangles.Add(new PatternTriangle { origin = new DPoint2d(0, 0), width = 2, height = 2, layerName = "T" });
            string json = PatternCollection.toJsonString(p);
            CadNetCS cad = new CadNetCS();
            Assert.True(cad.ExportDxfDwg(json, Out("outline.dxf"), "dxf", ""));
            // Corner (-2, -1) of the unturned rectangle, turned 90°, is (1, -2), which gives (11,
            // 8); the sides then run up 4, left 2, down 4 and right 2. The triangle's origin is
            // its box centre, so its corners are (-1, -1), (1, -1) and (0, 1). Values are rounded
            // to 9 places to clear trigonometric residue.
            PatternCollection back = Read(Out("outline.dxf"), out DimensionCollection dims);
            // No dimension JSON goes to ExportDxfDwg, so the written file yields no dimensions.
            Assert.Empty(dims.dimList);
            // The rectangle 4 long and 2 wide, centred on (10, 10) and turned 90°, then the triangle.
            Assert.Equal(new[] { "R:11,8,0,4", "R:11,12,-2,0", "R:9,12,0,-4", "R:9,8,2,0", "T:-1,-1,2,0", "T:1,-1,-1,2", "T:0,1,-1,-2" },
                back.lines.Select(l => $"{l.layerName}:{Math.Round(l.origin.X, 9)},{Math.Round(l.origin.Y, 9)},{Math.Round(l.dx, 9)},{Math.Round(l.dy, 9)}"));

            // The dwg type fails and writes no file, as in the conversion test.
            Assert.False(cad.ExportDxfDwg(json, Out("outline.dwg"), "dwg", ""));
            Assert.False(File.Exists(Out("outline.dwg")));
        }

        [Fact]
        public void Layouts_CountAndSwitch_KeepingTheCurrentOneForIndexZeroAndOutOfRange()
        {
            CadNetCS cad = new CadNetCS();
            Assert.Equal(0, cad.GetLayoutCount());
            Assert.True(cad.LoadFile(Data("shapes.dxf"), out _));
            // Two layouts: Model and Layout1, which the converter starts with.
            Assert.Equal(2, cad.GetLayoutCount());
            Assert.Equal("Model", cad.GetCurrentLayout().Name);
            cad.SetLayout(1);
            Assert.Equal(1, cad.GetCurrentLayoutIndex());
            // Layout 1 holds the single entity read with group 67 set to 1.
            Assert.Equal(1, cad.GetCurrentLayout().Count);
            cad.SetLayout(2);
            cad.SetLayout(0);
            // Neither 2, past the last of the two layouts, nor 0 changes the index, so it stays 1.
            Assert.Equal(1, cad.GetCurrentLayoutIndex());
        }
    }
}
