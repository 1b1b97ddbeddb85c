/*
 * Wraps a CAD import library so callers can load DWG or DXF drawings, convert between the two,
 * list layers and line types as JSON, and flatten a drawing into JSON pattern and dimension
 * collections that DxfDwgCreator can write back out. The main path is GetPatternsAndDims. It loads
 * the file into the shared cadImage field, picks the model layout and sends each entity through
 * EntityExporter.Export. Export recurses into inserts, polylines, ellipses and splines and reduces
 * them to points, lines, arcs, circles, ellipses and text notes, carrying a transform matrix and
 * an accumulated scale down the recursion. EntityExporter keeps its state in static fields: insert
 * depth, the outer insert's layer and the spline collections. GetPatternsAndDims resets that state
 * for each file, and the spline list is read later through GetSplineList. Layout accessors other
 * than GetLayoutCount need a drawing loaded by one of the load methods first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CADImport;
using System.Drawing;
using System.Diagnostics;
using CADImport.Export;
using System.Windows.Forms;
using Swifter.Json;
using System.Runtime.Serialization.Json;

namespace CadNetCSharpWrapper
{
    public class CadNetCS
    {
        /// <summary>
        /// Type codes for Dimension.type. ExportText is the only code here that assigns them, and
        /// it uses just NOTE, NOTE90, NOTE180 and NOTE270.
        /// </summary>
        public const int HORZ = 1;
        public const int VERT = 2;
        public const int DIST = 3;
        public const int ANG3 = 4;
        public const int ANGX = 6;
        public const int ANGY = 7;
        public const int LABEL = 7;
        public const int STORAGE		 = 8;
        public const int NOTE			 = 9;
        public const int DATUMPT         = 10;
        public const int DATUMX          = 11;
        public const int DATUMY          = 12;
        public const int RAD             = 13;
        public const int DIA             = 14;
        public const int NOTE90          = 15;
        public const int NOTE180         = 16;
        public const int NOTE270         = 17;

        /// <summary>
        /// Layer and line-type names that AddLine looks up when it builds the test square.
        /// </summary>
        const string cnstLayerName = "new_Layer";
        const string cnstSpline = "spline_Layer";
        const string cnstLTypeName = "new_LType";
        const string cnstLayoutTest = "Layout Test";
        const string cnstStyleChinese = "SimSun_font_style";
        /// <summary>
        /// Relative output paths for SaveDXF_Test and SaveDWG_Test, resolved against the process's
        /// working directory.
        /// </summary>
        const string cnstDxfPath = ".\\testExport.dxf";
        const string cnstDwgPath = ".\\testExport.dwg";
        const string cnstTextDxfPath = "D:\\\\dev\\\\CadNetWrapper\\\\x64\\\\debug\\\\dimensions.dxf";
        /// <summary>
        /// The drawing most recently loaded or built. ConvertDwgDxf, LoadFile, GetLayerLineType,
        /// GetPatternsAndDims and makePart each replace it, and the layout accessors read whichever
        /// drawing that left.
        /// </summary>
        private CADImage cadImage;



        /// <summary>
        /// Runs the JSON round trip in TestJson: it extracts patterns and dimensions from a fixed
        /// input drawing and writes them to a fixed output file.
        /// </summary>
        public void test() {      
            TestJson();
        }

        /// <summary>
        /// Passes the three values and false to the library's registration call. Nothing is
        /// returned, and any exception it throws reaches the caller.
        /// </summary>
        public void Initialize(string name, string mail, string key) {

            CADImport.Protection.Register(name, mail, key, false);

        }


        /// <summary>
        /// Returns true only when the export step reports success; on any caught exception it
        /// returns false and strErr holds the exception text. The output format follows
        /// outFileName's extension, compared case-insensitively: "out.dwg" uppercases to ".DWG" and
        /// goes to the DWG writer, and any other extension goes to the DXF exporter.
        /// </summary>
        public bool ConvertDwgDxf(string inFileName, string outFileName, out string strErr)
        {
            bool result = false;
            strErr = "";

            string outExtension = Path.GetExtension(outFileName);
            string inExtension = Path.GetExtension(inFileName);
            if (outExtension.ToUpper().CompareTo(inFileName.ToUpper()) == 0)
            {
                try
                {
                    File.Copy(inFileName, outFileName, true);
                }
                catch (Exception e)
                {
                    strErr = e.ToString();
                    return result;
                }

            }


            try
            {
                // The image class is chosen from the input file's extension before the file is
                // parsed. cadImage is replaced here, so later layout calls see this drawing.
                cadImage = CADImage.CreateImageByExtension(inFileName);
                cadImage.LoadFromFile(inFileName);                
                
            }
            catch (Exception e)
            {
                strErr = e.ToString();
                return result;
            }


            try
            {
                if (0 == string.Compare(".DWG", outExtension.ToUpper()))
                {
                    // The DWG writer is initialized right before the save, in the same order
                    // SaveDWG_Test uses. Here the result is SaveAsDWG's own return value.
                    CADExportFrame.InitLibrary();
                    result = CADtoDWG.SaveAsDWG(cadImage, outFileName);
                }
                else
                {
                    // In the DXF branch, success means only that SaveToFile did not throw.
                    CADExport exp = new DirectCADtoDXF.CADtoDXF(cadImage);
                    exp.SaveToFile(outFileName);
                    result = true;
                }

            }
            catch (Exception e)
            {
                strErr = e.ToString();
                return result;
            }

            return result;

        }

        /// <summary>
        /// Returns true after a successful load; otherwise it returns false with the exception text
        /// in strErr. If LoadFromFile throws, cadImage already refers to the newly created image
        /// object, not the previous drawing.
        /// </summary>
        public bool LoadFile(string inFileName, out string strErr)
        {
            bool result = false;
            strErr = "";

            try
            {
                cadImage = CADImage.CreateImageByExtension(inFileName);
                cadImage.LoadFromFile(inFileName);
                result = true;
            }
            catch (Exception e)
            {
                strErr = e.ToString();
                return result;
            }

            return result;
        }

        /// <summary>
        /// The only layout accessor that checks for a missing drawing. It returns 0 before any
        /// load.
        /// </summary>
        public int GetLayoutCount()
        {
            if (cadImage != null)
            {
                return  cadImage.LayoutsCount;
            }
            else
            {
                return 0;
            }


        }


        /// <summary>
        /// An index not below Layouts.Count is ignored without error. With no drawing loaded,
        /// reading cadImage.Layouts throws.
        /// </summary>
        public void SetLayout(int index)
        {
            if (index < cadImage.Layouts.Count && index > 0)
            {
                cadImage.SetCurrentLayout(index);
            }
            
        }

        /// <summary>
        /// Like GetCurrentLayout below, this reads cadImage without a null check, so a drawing must
        /// have been loaded first.
        /// </summary>
        public int GetCurrentLayoutIndex()
        {
            return cadImage.CurrentLayoutIndex;
        }

        public CADLayout GetCurrentLayout() {

            return cadImage.CurrentLayout;

        }

        /// <summary>
        /// One layer as reported by GetLayerLineType. color holds the layer Color's ToString text,
        /// not the known-color name the entity exporters store.
        /// </summary>
        [Serializable]
        public class Layer
        {
            public string layerName;
            public string lineType;
            public string color;
            public bool visible;
        }

        /// <summary>
        /// One line type for GetLayerLineType. lineTypeDes is always set to an empty string there.
        /// </summary>
        [Serializable]
        public class LineType
        {
            public string lineTypeName;
            public string lineTypeDes;
        }

        /// <summary>
        /// Wraps the list in an object, so JsonFormatter writes an object with a layerList member
        /// rather than a bare array.
        /// </summary>
        [Serializable]
        public class LayerList
        {
            public List<Layer> layerList;

            public static string toJsonString(LayerList ll)
            {
                return JsonFormatter.SerializeObject(ll);
            }
        }

        [Serializable]
        public class LineTypeList
        {
            public List<LineType> lineTypeList;

            public static string toJsonString(LineTypeList ltl)
            {
                return JsonFormatter.SerializeObject(ltl);
            }
        }

        /// <summary>
        /// Loads inFileName into cadImage, then copies every layer and line type from the converter
        /// into the two JSON strings. It returns false only when loading fails. If the JSON stage
        /// throws, it still returns true, and the strings not yet assigned stay empty. strErr is
        /// local, so error text from either stage is discarded.
        /// </summary>
        public bool GetLayerLineType(out string strLayerList, out string strLineTypeList, string inFileName)
        {
            strLayerList = "";
            strLineTypeList = "";
            bool result = false;
            string strErr = "";
            try
            {
                cadImage = CADImage.CreateImageByExtension(inFileName);
                cadImage.LoadFromFile(inFileName);
                result = true;
            }
            catch (Exception e)
            {
                strErr = e.ToString();
                return result;
            }

            if(result)
            {
                try
                {
                    int layerCount = cadImage.Converter.Layers.Count;
                    LayerList layerList = new LayerList();
                    layerList.layerList = new List<Layer>();
                    foreach (CADLayer layer in cadImage.Converter.Layers)
                    {
                        Layer layerJson = new Layer();
                        layerJson.layerName = layer.Name;
                        layerJson.lineType = layer.LineTypeName;
                        layerJson.color = layer.Color.ToString();
                        layerJson.visible = layer.Visible;
                        layerList.layerList.Add(layerJson);
                    }

                    LineTypeList lineTypeList = new LineTypeList();
                    lineTypeList.lineTypeList = new List<LineType>();
                    foreach (CADLineType lineType in cadImage.Converter.LTypes)
                    {
                        LineType lineTypeJson = new LineType();
                        lineTypeJson.lineTypeName = lineType.Name;
                        lineTypeJson.lineTypeDes = "";
                        lineTypeList.lineTypeList.Add(lineTypeJson);
                    }

                    strLayerList = LayerList.toJsonString(layerList);
                    strLineTypeList = LineTypeList.toJsonString(lineTypeList);
                }
                catch(Exception e)
                {
                    strErr = e.ToString();
                    return result;
                }
            }

            return result;
        }


        /// <summary>
        /// Reads the thickness from the BendInfoManager singleton. It returns false and leaves 0
        /// when there is no instance or when Thickness is zero within MathUtil.IsZero's tolerance.
        /// </summary>
        public bool GetDxfThickness(out float thickness)
        {
            thickness = 0.0f;
            BendInfoManager bendInst  = BendInfoManager.Instance();
            if (bendInst == null) return false;
            if(!MathUtil.IsZero(bendInst.Thickness))
            {
                thickness = bendInst.Thickness;
                return true;
            }

            return false;
        }

        /// <summary>
        /// spPatCollList gets one PatternCollection per spline that ExportSpline processed since
        /// the last reset. That reset comes from GetPatternsAndDims or ClearSplineList. The list is
        /// serialized with DataContractJsonSerializer through PatCollListToJsonString, not with
        /// JsonFormatter.
        /// </summary>
        public bool GetSplineList(out string strPatCollList)
        {
            if (EntityExporter.spPatCollList.Count < 1)
            {
                strPatCollList = string.Empty;
                return false;
            }
            strPatCollList  = EntityExporter.PatCollListToJsonString(EntityExporter.spPatCollList);
            return true;

        }

        /// <summary>
        /// Static switch. While it is true, lines produced from splines go to the spline collection
        /// instead of the main pattern collection. It stays in effect for every later export until
        /// it is set again.
        /// </summary>
        public void SetIsStoreSplineAlone(bool isStoreSplineAlone)
        {
            EntityExporter.isStoreSplineAlone = isStoreSplineAlone;
        }

        /// <summary>
        /// Empties the existing list in place, while GetPatternsAndDims replaces it with a new
        /// list.
        /// </summary>
        public void ClearSplineList()
        {
            EntityExporter.spPatCollList.Clear();

        }


        /// <summary>
        /// Reads the entity type and returns true for any non-null entity. A null argument throws
        /// when EntType is read.
        /// </summary>
        public static bool CADEntityEnum(CADEntity Ent)
        {
            EntityType entType  = Ent.EntType;
            return true;
        }

        public static bool CADEntityEnum2(CADEntity Ent)
        {
            EntityType entType = Ent.EntType;
            return true;
        }



        /// <summary>
        /// One text note or dimension record. ExportText fills type, textPt, textHeight,
        /// textAspect, text, layername, colorName and lineTypeName; the other fields keep their
        /// defaults.
        /// </summary>
        [Serializable]
        public class Dimension
        {
            public int type;
            public DPoint2d pt1;
            public DPoint2d pt2;
            public DPoint2d pt3;
            public DPoint2d textPt;
            public double dimDist;
            public int dimFlags;
            public double textHeight;
            public int dimColor;
            public double textAspect;
            public double tolPlus;
            public double tolMinus;
            public string text;
            public string layername;
            public string lineTypeName;
            public string colorName;
        }

        /// <summary>
        /// BendInfoManager.Init runs first on the same file. If it throws, two modal message boxes
        /// are shown, which block until dismissed, and the method returns false. The drawing is
        /// then loaded again into cadImage. The model layout is exported with an identity matrix
        /// and unit scale, and the two collections are serialized. The result is true whenever the
        /// load succeeded, even if export later threw. In that case a message box shows the error
        /// and the strings may still be empty.
        /// </summary>
        public bool GetPatternsAndDims(out string strPatterns, out string strDims, string inFileName)
        {
            strPatterns = "";
            strDims = "";
            try
            {
                BendInfoManager.Init(inFileName);
            }
            catch(Exception e)
            {
                MessageBox.Show("There are some errors in this file!");
                MessageBox.Show(e.ToString());
                return false;
            }
 

            // strErr is local, so a load failure leaves only the false return and no error text.
            bool result = false;
            string strErr = "";

            // The spline state and the insert nesting depth are static and shared by every call.
            // They are reset here so that one file's splines, or an insert whose export threw, do
            // not carry over into the next.
            EntityExporter.isProcessSpline = false;
            EntityExporter.spPatCollList = new List<PatternCollection>();
            EntityExporter.spPatColl = new PatternCollection();
            EntityExporter.g_insertDepth = 0;

            try
            {
                cadImage = CADImage.CreateImageByExtension(inFileName);
                cadImage.LoadFromFile(inFileName);
                result = true;
            }
            catch (Exception e)
            {
                strErr = e.ToString() ;
                return result;
            }

            if (result)
            {
                try
                {
                    PatternCollection patColl = new PatternCollection();
                    DimensionCollection dimColl = new DimensionCollection();
                    // The current layout is the fallback when no layout is named MODEL.
                    CADLayout layout = cadImage.CurrentLayout;
                    for (int i = 0; i < cadImage.Converter.LayoutsCount; i++)
                    {
                        CADLayout cadLayout = cadImage.Converter.Layouts[i];
                        // Case-insensitive, so "Model" or "model" also match, and the first match
                        // wins.
                        if(cadLayout.Name.ToUpper().CompareTo("MODEL") == 0)
                        {
                            layout = cadLayout;
                            break;
                        }
                    }

                    for (int i = 0; i < layout.Count; i++)
                    {
                        // Top-level entities start with the identity matrix and scale (1,1,1);
                        // inserts compose their own transforms onto these. Export's return value
                        // is not checked, so an entity that produces nothing does not stop the
                        // loop.
                        EntityExporter.Export(layout.Entities[i], ref patColl, ref dimColl, CADMatrix.Identity, new DPoint(1.0, 1.0,1.0));                        
                    }

                    // Texts and the texts inside MText entities end up in strDims; all geometry
                    // ends up in strPatterns.
                    strPatterns = PatternCollection.toJsonString(patColl);
                    strDims = DimensionCollection.toJsonString(dimColl);
                }
                catch (Exception e)
                {
                    strErr = e.ToString();
                    MessageBox.Show(strErr);
                    return result;
                }
            }

            return result;
        }






        /// <summary>
        /// Only a null pattern collection stops the export; dimColl goes to DxfDwgCreator as
        /// parsed. type and version are passed through unchanged, and the result is doOutput's
        /// return value.
        /// </summary>
        public bool ExportDxfDwgA(string strPatterns, string strDims, string outFileName, string type, string version)
        {
            PatternCollection patColl = PatternCollection.fromJsonString(strPatterns);
            DimensionCollection dimColl = DimensionCollection.fromJsonString(strDims);
            if (patColl == null) return false;
            DxfDwgCreator dxfDwgCreator = new DxfDwgCreator(patColl, dimColl, outFileName, type, version);
            return dxfDwgCreator.doOutput();
        }

        /// <summary>
        /// Same as ExportDxfDwgA but uses the DxfDwgCreator constructor without dimensions.
        /// </summary>
        public bool ExportDxfDwg(string strPatterns, string outFileName, string type, string version)
        {
            PatternCollection patColl = PatternCollection.fromJsonString(strPatterns);           
            if (patColl == null) return false;
            DxfDwgCreator dxfDwgCreator = new DxfDwgCreator(patColl, outFileName, type, version);
            return dxfDwgCreator.doOutput();
        }

        /// <summary>
        /// Replaces cadImage with the test square, then writes it as DXF to the relative path.
        /// </summary>
        private void SaveDXF_Test()
        {

            makePart();
            CADExport exp = new DirectCADtoDXF.CADtoDXF(cadImage);
            exp.SaveToFile(cnstDxfPath);
        }

        /// <summary>
        /// Replaces cadImage with a new empty image and adds four lines forming a closed 10 by 10
        /// square, running from (0,0) through (10,0), (10,10) and (0,10) back to the start.
        /// </summary>
        private void makePart()
        {
            cadImage = new CADImage();
            cadImage.InitialNewImage();
            AddLine(new DPoint(0, 0, 0), new DPoint(10, 0, 0));
            AddLine(new DPoint(10, 0, 0), new DPoint(10, 10, 0));
            AddLine(new DPoint(10, 10, 0), new DPoint(0, 10, 0));
            AddLine(new DPoint(0, 10, 0), new DPoint(0, 0, 0));

        }


        /// <summary>
        /// Looks up the layer and line type by name in cadImage's converter, so cadImage must
        /// already be set up, as makePart does before calling it.
        /// </summary>
        private void AddLine(DPoint pt1, DPoint pt2)
        {
            CADLine pLine = new CADLine();
            pLine.Point = pt1;
            pLine.Point1 = pt2;
            pLine.Color = Color.Blue;
            pLine.Layer = cadImage.Converter.LayerByName(cnstLayerName);
            pLine.SetLType(cadImage.Converter.LTypeByName(cnstLTypeName));
            pLine.LineWeight = 0.3;

            PlaceEntity(pLine);
        }


        /// <summary>
        /// An empty layout name makes the two-argument overload use Layouts[0].
        /// </summary>
        private bool PlaceEntity(CADEntity aEntity)
        {
            return PlaceEntity(aEntity, "");
        }


        /// <summary>
        /// Returns false only when no layout was found. The converter's Loads runs on the entity
        /// before the entity is added to the layout.
        /// </summary>
        private bool PlaceEntity(CADEntity aEntity, string aLayoutName)
        {
            CADLayout aLayout;

            if (aLayoutName == "")
            {
                aLayout = cadImage.Layouts[0];
            }
            else
            {
                aLayout = cadImage.Converter.LayoutByName(aLayoutName);
            }

            if (aLayout == null)
                return false;

            cadImage.Converter.Loads(aEntity);
            aLayout.AddEntity(aEntity);
            return true;
        }


        /// <summary>
        /// Builds the test square and saves it as DWG, initializing the DWG writer right before the
        /// save.
        /// </summary>
        private void SaveDWG_Test()
        {
            makePart();
            CADExportFrame.InitLibrary();
            CADtoDWG.SaveAsDWG(cadImage, cnstDwgPath);
        }

        /// <summary>
        /// Writes output only when both JSON strings are non-empty. A drawing with geometry but no
        /// texts therefore produces no output, because strDims is still a non-empty JSON object.
        /// </summary>
        void TestJson()
        {
            
            string strPatterns;
            string strDims;
            string inFileName = "C:\\\\ap100us\\\\64\\\\dxf\\\\NG-ALL\\\\has_invisibile_layer.dxf";
            string outFileName = "C:\\\\ap100us\\\\64\\\\dxf\\\\dxf_out.dxf";
            GetPatternsAndDims(out strPatterns, out strDims, inFileName);
            if (!string.IsNullOrEmpty(strPatterns) && !string.IsNullOrEmpty(strDims))
            {
                ExportDxfDwgA(strPatterns, strDims, outFileName, "dxf", "");
            }

        }



        /// <summary>
        /// Calls matrix and point helpers and writes results only to debug output. Nothing is
        /// returned and no state outside the method changes.
        /// </summary>
        private void testMatrix()
        {
            CADMatrix mat = new CADMatrix();
            mat.IsZero();
            mat.Equals(CADMatrix.Identity);
            

            CADMatrix matScale = CADMatrix.MatByScales(2, -1, 0);
            CADMatrix matOffset = (CADMatrix)mat.Clone();
            CADMatrix.MatOffset(matOffset, new DPoint(1, 0, 0));
            CADMatrix matRot = new CADMatrix(Axes.Z, 45);
            CADMatrix affMat =  CADMatrix.AffineMatXMat(matScale,matRot);
            CADMatrix.MatXMat(matOffset, matRot);
            CADMatrix matTemp = CADMatrix.MatXMat(matScale, matOffset);
            CADMatrix matResult = CADMatrix.MatXMat(matTemp, matRot);

            DPoint ptSrc = new DPoint(1, 1, 1);
            DPoint tempPt = ptSrc;
            ptSrc.Scale(2, 2, 1);
            ptSrc.Scale(0.5, 0.5, 1);

            // Scaling by 2 and then by 0.5 in X and Y should bring (1,1,1) back to itself, which
            // this comparison checks.
            if (ptSrc == tempPt)
            {
                Debug.WriteLine("equal.\n");
            }

            DPoint ptResult = new DPoint(0.0, 0.0, 0.0);
     
            ptResult = ptResult.XMat(matResult);
            DPoint ptRef = new DPoint(0.0, 0.0,1.0);
            ptRef = ptRef.XMat(matResult);
            ptRef.Offset(ptResult, false);

            ptRef.Offset(ptResult, true);

            List<double> angles = new List<double>();
            // Eight directions 45 degrees apart, counter-clockwise from +X, go into
            // MathUtil.Angle. ExportEllipse treats that function's result as degrees.
            angles.Add( MathUtil.Angle(new DPoint(1,0,0)));
            angles.Add( MathUtil.Angle(new DPoint(1,1,0)));
            angles.Add( MathUtil.Angle(new DPoint(0,1,0)));
            angles.Add( MathUtil.Angle(new DPoint(-1,1,0)));
            angles.Add( MathUtil.Angle(new DPoint(-1,0,0)));
            angles.Add( MathUtil.Angle(new DPoint(-1,-1,0)));
            angles.Add( MathUtil.Angle(new DPoint(0,-1,0)));
            angles.Add( MathUtil.Angle(new DPoint(1,-1,0)));

            Debug.WriteLine(DPoint.UnitPos(new DPoint(0,0,0)).ToString());




        }

        /// <summary>
        /// dimList starts empty, so ExportText can add to it without a null check.
        /// </summary>
        [Serializable]
        public class DimensionCollection
        {
            /// <summary>
            /// Reused by ExportDxfDwgA through fromJsonString, so the JSON member name must match
            /// between the two ends.
            /// </summary>
            public List<Dimension> dimList = new List<Dimension>();
            public static string toJsonString(DimensionCollection dimColl)
            {
                return JsonFormatter.SerializeObject(dimColl);
            }

            public static DimensionCollection fromJsonString(string strDims)
            {
                return JsonFormatter.DeserializeObject<DimensionCollection>(strDims);
            }
        }

       /// <summary>
       /// Recursive entity exporter built only from static methods and static fields. Export
       /// dispatches by entity type. Composite entities create simple entities and send them back
       /// through Export or ExportLine, and every result is appended to the caller's collections.
       /// All state lives in static fields, so it carries from one call to the next unless
       /// GetPatternsAndDims resets it.
       /// </summary>
       public class EntityExporter
        {
            /// <summary>
            /// Layer name of the outermost insert being exported. ExportLine and ExportCircle use
            /// it in place of the entity's own layer when g_insertDepth is 1 or more.
            /// </summary>
            public static string g_layerName;
            /// <summary>
            /// Number of nested inserts being exported right now: 0 at top level, 1 inside an
            /// insert, 2 inside an insert within an insert.
            /// </summary>
            public static int g_insertDepth = 0;
            /// <summary>
            /// True only while ExportSpline is turning one spline into lines, so ExportLine can
            /// send those lines to spPatColl.
            /// </summary>
            public static bool isProcessSpline = false;
            public static bool isStoreSplineAlone = false;

            /// <summary>
            /// Gets one collection per spline. GetSplineList reads it, and GetPatternsAndDims and
            /// ClearSplineList reset it.
            /// </summary>
            public static List<PatternCollection> spPatCollList = new List<PatternCollection>();
            /// <summary>
            /// The collection for the spline being processed. ExportSpline replaces it when it
            /// starts a spline and appends it to spPatCollList when it finishes.
            /// </summary>
            public static PatternCollection spPatColl = new PatternCollection();

            /// <summary>
            /// Composes scale, rotation about Z by insert.Angle, and translation to insert.Point,
            /// in that order. For example, scale 2, angle 90 and point (5,0) take block point (1,0)
            /// to (2,0), then (0,2), then (5,2). A null insert gives the identity matrix.
            /// </summary>
            private static CADMatrix GetTransformMatrix(CADInsert insert)
            {
                CADMatrix trMatrix = new CADMatrix();
                trMatrix.IdentityMat();
                if (insert != null)
                {
                    CADMatrix matRot = new CADMatrix(Axes.Z, insert.Angle);
                    CADMatrix matScale = new CADMatrix();
                    matScale = matScale.Scale(insert.Scale);
                    CADMatrix matTransform = new CADMatrix();
                    matTransform = matTransform.Translate(insert.Point);
                    trMatrix = CADMatrix.MatXMat(matScale, matRot);
                    trMatrix = CADMatrix.MatXMat(trMatrix, matTransform);

                }
                return trMatrix;
            }

            /// <summary>
            /// Same composition as the CADInsert overload, followed by an offset to the grid cell,
            /// and then the parent matrix unless the parent is the identity. A null insert gives
            /// the identity matrix and ignores the parent.
            /// </summary>
            private static CADMatrix GetTransformMatrix(CADMInsert insert, int row, int col, CADMatrix trMatrix)
            {
                CADMatrix matTrans = new CADMatrix();
                matTrans.IdentityMat();
                if (insert != null)
                {
                    CADMatrix matRot = new CADMatrix(Axes.Z, insert.Angle);
                    CADMatrix matScale = new CADMatrix();
                    matScale = matScale.Scale(insert.Scale);
                    CADMatrix matT = new CADMatrix();
                    matT = matT.Translate(insert.Point);
                    // The cell offset runs along the insert's rotated X axis for columns and the
                    // rotated Y axis (angle + 90 degrees) for rows. For example, angle 0,
                    // ColSpacing 10, RowSpacing 5, row 1 and column 2 give an offset of (20,5).
                    // The offset is applied after translation, so it is not scaled.
                    double rd = CADMath.Radian(insert.Angle);
                    CADMatrix matMul = new CADMatrix();
                    matMul = matMul.Translate(new DPoint(insert.ColSpacing * col * Math.Cos(rd) + insert.RowSpacing * row * Math.Cos(rd + Math.PI * 0.5), insert.ColSpacing * col * Math.Sin(rd) + insert.RowSpacing * row * Math.Sin(rd + Math.PI * 0.5), 0));


                    matTrans = CADMatrix.MatXMat(matScale, matRot);
                    matTrans = CADMatrix.MatXMat(matTrans, matT);
                    matTrans = CADMatrix.MatXMat(matTrans, matMul);

                    if (!trMatrix.Equals(CADMatrix.Identity))
                    {
                        matTrans = CADMatrix.MatXMat(matTrans, trMatrix);
                    }
                }
                return matTrans;
            }

            /// <summary>
            /// For a Block-type entity this returns a rotation about Z followed by translation to
            /// the insert point. For any other entity it returns a default-constructed matrix.
            /// </summary>
            private static CADMatrix GetMatrix(CADEntity blockInsert)
            {
                CADMatrix mat = new CADMatrix();
                if (!(blockInsert == null) && blockInsert.EntType == EntityType.Block)
                {
                    CADInsert blkInsert = blockInsert as CADInsert;
                    CADMatrix matRotate = new CADMatrix(Axes.Z, blkInsert.Angle);
                    mat = matRotate.Translate(blkInsert.Point);
                }
                return mat;
            }


            private static CADMatrix GetScaledMatrix(CADEntity container)
            {
                CADMatrix mat = new CADMatrix();
                if (!(container == null) && container.EntType == EntityType.Block)
                {
                    CADInsert inserter = container as CADInsert;
                    CADMatrix matScale = new CADMatrix(inserter.Scale, new DPoint(0, 0, 0));
                    CADMatrix matRotate = new CADMatrix(Axes.X, inserter.Angle);
                    mat = CADMatrix.MatXMat(matScale, matRotate);
                    mat = mat.Translate(inserter.Point);
                }
                return mat;
            }

            /// <summary>
            /// Entities on an invisible layer are skipped and still count as exported, returning
            /// true. The result of ExportPoint is not stored, so points, solids, traces and any
            /// type without a case return false. Callers here do not act on the return value.
            /// </summary>
            public static bool Export(CADEntity entity, ref PatternCollection patColl, ref DimensionCollection dimColl, CADMatrix trMatrix, DPoint trScale)
            {
                bool ret = false;
                if (!entity.Layer.Visible)
                {
                    return true;
                }

                switch (entity.EntType)
                {
                    case EntityType.Point:
                        ExportPoint(entity, ref patColl, ref dimColl, trMatrix);
                        break;
                    case EntityType.Line:
                        ret = ExportLine(entity, ref patColl, ref dimColl, trMatrix);
                        break;
                    case EntityType.Arc:
                        ret = ExportArc(entity, ref patColl, ref dimColl, trMatrix, trScale);
                        break;
                    case EntityType.Circle:

                        ret = ExportCircle(entity, ref patColl, ref dimColl, trMatrix, trScale);
                        break;
                    case EntityType.Ellipse:
                        ret = ExportEllipse(entity, ref patColl, ref dimColl, trMatrix, trScale);
                        break;
                    case EntityType.Spline:
                        ret = ExportSpline(entity, ref patColl, ref dimColl, trMatrix);
                        break;
                    case EntityType.PolyLine:

                        ret = ExportPolyLine(entity, ref patColl, ref dimColl, trMatrix, trScale);
                        break;
                    case EntityType.Vertex_2D:

                        ret = ExportPolyLine(entity, ref patColl, ref dimColl, trMatrix, trScale);

                        break;
                    case EntityType.Text:

                        ret = ExportText(entity, ref patColl, ref dimColl, trMatrix);
                        break;
                    case EntityType.MText:
                        ret = ExportMText(entity, ref patColl, ref dimColl, trMatrix);
                        break;
                    case EntityType.Insert:
                        ret = ExportInsert(entity, ref patColl, ref dimColl, trMatrix, trScale);
                        break;
                    case EntityType.MInsert:

                        ret = ExportMInsert(entity, ref patColl, ref dimColl, trMatrix, trScale);
                        break;
                    case EntityType.Solid:

                        break;
                    case EntityType.Trace:

                        break;

                }

                return ret;
            }

            /// <summary>
            /// Endpoints are transformed unless the matrix is the identity. The line is stored as a
            /// start point plus a delta, dropping Z. For example, (1,2) to (4,6) becomes origin
            /// (1,2) with dx 3 and dy 4. A line whose delta is zero within MathUtil.IsZero's
            /// tolerance is dropped but still reported as exported.
            /// </summary>
            private static bool ExportLine(CADEntity entity, ref PatternCollection patColl, ref DimensionCollection dimColl,
                CADMatrix trMatrix)
            {
                CADLine cadLine = entity as CADLine;
                PatternLine patLine = new PatternLine();
                DPoint ptStart = cadLine.Point;
                DPoint ptEnd = cadLine.Point1;

                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    ptStart = trMatrix.PtXMat(ptStart);
                    ptEnd = trMatrix.PtXMat(ptEnd);
                }

                patLine.origin = new DPoint2d(ptStart.X, ptStart.Y);

                double dx = ptEnd.X - ptStart.X;
                double dy = ptEnd.Y - ptStart.Y;
                patLine.dx = dx;
                patLine.dy = dy;

                if (MathUtil.IsZero(dx) && MathUtil.IsZero(dy)) return true;
                string strLayername ="";
                // Inside any insert, the line reports the outermost insert's layer instead of its
                // own.
                if (g_insertDepth >= 1)
                {    
                    strLayername = g_layerName;
                }
                else
                {
                   strLayername = cadLine.Layer.Name;
                }

                if (!string.IsNullOrEmpty(strLayername))
                {
                    patLine.layerName = strLayername;
                }
                else
                {
                    patLine.layerName = "";
                }

               
                patLine.lineTypeName = cadLine.LineType.Name;
                // A color that is not a named known color has KnownColor 0 and is stored as "0".
                patLine.colorName = cadLine.Color.ToKnownColor().ToString();
                // Lines from a spline go to the spline's own collection only when storing splines
                // apart is switched on. Otherwise they join the main collection.
                if (isProcessSpline && isStoreSplineAlone)
                {
                    spPatColl.lines.Add(patLine);
                }
                else
                {
                    patColl.lines.Add(patLine);
                }


                return true;
            }

            /// <summary>
            /// Works on a clone, so a block's arc is left unchanged for its next insert. Start and
            /// end params are degrees. The arc is written with a radian start angle and a
            /// counter-clockwise sweep. Unlike lines and circles, arcs keep their own layer name
            /// inside inserts.
            /// </summary>
            private static bool ExportArc(CADEntity entity, ref PatternCollection patColl, ref DimensionCollection dimColl, CADMatrix trMatrix, DPoint trScale)
            {
                CADArc cadArc = entity as CADArc;
                CADEntity cl = new CADArc();
                cl.Clone(cadArc);
                CADArc cArc = (CADArc)cl;

                PatternArc patArc = new PatternArc();

                DPoint ptOrigin = cArc.Point;
                // A negative extrusion means the arc is seen from below, so the centre's X is
                // mirrored.
                if (cArc.Extrusion.Z < 0)
                {
                    ptOrigin = new DPoint(-cArc.Point.X, cArc.Point.Y, 0);
                }


                DPoint pt1 = cArc.StartPoint;
                DPoint pt2 = cArc.EndPoint;
                double startAngle = cArc.StartParam;
                double endAngle = cArc.EndParam;
                double sweepAngle = endAngle - startAngle;
                double radius = cArc.Radius;

                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    // With equal X and Y scale (compared exactly), the arc stays an arc. Centre
                    // and endpoints are transformed, and radius and start and end angles are
                    // recomputed from them; the sweep is kept from the params.
                    if (trScale.X == trScale.Y)
                    {
                        ptOrigin = trMatrix.PtXMat(ptOrigin);
                        pt1 = trMatrix.PtXMat(pt1);
                        pt2 = trMatrix.PtXMat(pt2);
                        DPoint tmpPt1 = pt1.Offset(ptOrigin, false);
                        radius = tmpPt1.Length;
                        DPoint tmpPt2 = pt2.Offset(ptOrigin, false);

                        startAngle = MathUtil.Angle(tmpPt1);
                        endAngle = MathUtil.Angle(tmpPt2);
                    }
                    else
                    {
                        // With unequal X and Y scale the arc would become elliptical. It is
                        // rebuilt as an ellipse of ratio 1 with the same params and handed to
                        // ExportEllipse, which samples it into lines.
                        CADEllipse ellipse = new CADEllipse();
                        ellipse.Point = cArc.Point;
                        ellipse.Radius = cArc.Radius;
                        ellipse.RadPt = new DPoint(cArc.Radius, 0, 0);
                        ellipse.Extrusion = cArc.Extrusion;
                        ellipse.StartParam = cArc.StartParam;
                        ellipse.EndParam = cArc.EndParam;
                        ellipse.Ratio = 1.0;
                        ellipse.Layer = new CADLayer();
                        ellipse.Layer.Clone(cArc.Layer);
                        ellipse.LineType = new CADLineType();
                        ellipse.LineType.Clone(cArc.LineType);
                       
                        return ExportEllipse(ellipse, ref patColl, ref dimColl, trMatrix, trScale);
                    }

                }

                patArc.origin = new DPoint2d(ptOrigin.X, ptOrigin.Y);

                patArc.radius = radius;
                startAngle = startAngle * (Math.PI / 180.0);
                endAngle = endAngle * (Math.PI / 180.0);
                sweepAngle = sweepAngle * (Math.PI / 180.0);
                if (cArc.Extrusion.Z >= 0)
                {
                    patArc.startAngle = startAngle;
                }
                else
                {
                    // For a mirrored arc, the start angle is the reflection of the end angle
                    // across the Y axis. For example, 0 to 90 degrees seen from below becomes
                    // start π/2 with sweep π/2, which covers 90 to 180 degrees.
                    patArc.startAngle = Math.PI - endAngle;
                }

                // Normalizes the sweep to be positive. For example, start 350 and end 10 give -340
                // degrees, which becomes 20 degrees (about 0.349 rad).
                if (sweepAngle < 0)
                {
                    sweepAngle = sweepAngle + 2 * Math.PI;
                }
                patArc.moveAngle = sweepAngle;

                patArc.layerName = cArc.Layer.Name;
                patArc.lineTypeName = cArc.LineType.Name;
                patArc.colorName = cArc.Color.ToKnownColor().ToString();

                patColl.arcs.Add(patArc);


                return true;
            }

            /// <summary>
            /// The radius after transform is measured between the transformed centre and the
            /// transformed point one radius to the right of the centre. For example, radius 2 under
            /// uniform scale 3 becomes 6. Unequal X and Y scale turns the circle into a closed
            /// ellipse of ratio 1.
            /// </summary>
            private static bool ExportCircle(CADEntity entity, ref PatternCollection patColl, ref DimensionCollection dimColl,
                CADMatrix trMatrix, DPoint trScale)
            {
                CADCircle cadCircle = entity as CADCircle;
                PatternCircle patCircle = new PatternCircle();
                DPoint ptCenter = cadCircle.Point;
                if (cadCircle.Extrusion.Z < 0)
                {
                    ptCenter = new DPoint(-cadCircle.Point.X, cadCircle.Point.Y, 0);
                }
                DPoint radialPos = ptCenter.Offset(new DPoint(cadCircle.Radius, 0, 0), true);
                double radius = cadCircle.Radius;
                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    if (trScale.X == trScale.Y)
                    {


                        ptCenter = trMatrix.PtXMat(ptCenter);
                        radialPos = trMatrix.PtXMat(radialPos);

                        radius = radialPos.Offset(ptCenter, false).Length;
                    }
                    else
                    {
                        // The ellipse shares the circle's layer and line-type objects rather than
                        // cloned ones.
                        CADEllipse ellipse = new CADEllipse();
                        ellipse.Point = cadCircle.Point;
                        ellipse.Extrusion = cadCircle.Extrusion;
                        ellipse.Ratio = 1.0;
                        ellipse.Radius = cadCircle.Radius;
                        ellipse.Layer = cadCircle.Layer;
                        ellipse.LineType = cadCircle.LineType;
                        ellipse.RadPt = new DPoint(cadCircle.Radius, 0, 0);
                        ellipse.Closed = true;
                        return ExportEllipse(ellipse, ref patColl, ref dimColl, trMatrix, trScale);

                    }


                }

                patCircle.origin = new DPoint2d(ptCenter.X, ptCenter.Y);
                patCircle.radius = radius;

                string layerName = cadCircle.Layer.Name;
                // Inside a block insert (g_insertDepth ≥ 1), circles take the layer name of the
                // outermost insert instead of their own.
                if (g_insertDepth >= 1)
                {               
                    layerName = g_layerName;
                }

                patCircle.layerName = layerName;
                patCircle.lineTypeName = cadCircle.LineType.Name;
                patCircle.colorName = cadCircle.Color.ToKnownColor().ToString();


                patColl.circles.Add(patCircle);

                return true;
            }


            /// <summary>
            /// param is in degrees. The point is built on the unrotated ellipse, rotated by Angle
            /// (converted from radians to degrees for Rotate), then moved to the centre. For
            /// example, radius 4, ratio 0.5, angle 0 and centre (10,0) at param 90 give (10,2). A
            /// negative extrusion mirrors the local X, the rotation and the centre's X.
            /// </summary>
            private static DPoint GetPointAtParam(CADEllipse ellipse, double param)
            {

                double rd = CADMath.Radian(param);
                double z = 1.0;
                if (ellipse.Extrusion.Z < 0)
                {
                    z = -1.0;
                }
                DPoint tmpPt = new DPoint(ellipse.Radius * Math.Cos(rd) * z, ellipse.Radius * ellipse.Ratio * Math.Sin(rd), 0);
                tmpPt = tmpPt.Rotate(z * ellipse.Angle * (180 / Math.PI));
                tmpPt = tmpPt + new DPoint(z * ellipse.Point.X, ellipse.Point.Y, 0);
                return tmpPt;
            }



            /// <summary>
            /// A closed ellipse, or one whose start and end params are equal, becomes a single
            /// PatternEllipse. An open elliptical arc is sampled every 6 degrees of parameter into
            /// lines. Those lines are exported with the identity matrix because their points are
            /// already computed in transformed coordinates.
            /// </summary>
            private static bool ExportEllipse(CADEntity entity, ref PatternCollection patColl, ref DimensionCollection dimColl, CADMatrix trMatrix,
                DPoint trScale)
            {
                CADEllipse cadEllipse = entity as CADEllipse;
                CADEllipse newEllipse = new CADEllipse();
                newEllipse.Clone(cadEllipse);

                string layerName = cadEllipse.Layer.Name;
                string lineType = cadEllipse.LineType.Name;
                DPoint ptCenter = newEllipse.Point;

                if (cadEllipse.Extrusion.Z < 0)
                {
                    ptCenter = new DPoint(-newEllipse.Point.X, newEllipse.Point.Y, 0);
                }

                // RadPt is the major-axis vector relative to the centre. Offset with true adds it
                // to the centre, giving the absolute end of the major axis; Offset with false
                // subtracts.
                DPoint majorPtRef = newEllipse.RadPt;
                DPoint majorPt = majorPtRef.Offset(ptCenter, true);
                double majorRadius = cadEllipse.Radius;
                double minorRadius = majorRadius * newEllipse.Ratio;
                double rdn = newEllipse.Angle;

                // End of the minor axis, 90 degrees counter-clockwise from the major axis at
                // distance radius × ratio.
                DPoint minorPt = new DPoint(ptCenter.X + minorRadius * Math.Cos(rdn + Math.PI / 2), ptCenter.Y + minorRadius * Math.Sin(rdn + Math.PI / 2), ptCenter.Z);
                double ratio = newEllipse.Ratio;

                double startAngle = newEllipse.StartParam;
                double endAngle = newEllipse.EndParam;

                DPoint ptEnd = newEllipse.EndPoint;

                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    // Transforms the centre and the two axis ends, then derives the new major
                    // radius, ratio and rotation from them. MathUtil.Angle gives degrees, which
                    // are converted to radians for Angle.
                    ptCenter = trMatrix.PtXMat(ptCenter);
                    majorPtRef = trMatrix.PtXMat(majorPt);
                    minorPt = trMatrix.PtXMat(minorPt);
                    majorPt = majorPtRef.Offset(ptCenter, false);
                    rdn = MathUtil.Angle(majorPt) * (Math.PI / 180.0);
                    majorRadius = DPoint.Distance(ptCenter, majorPtRef);
                    minorRadius = DPoint.Distance(ptCenter, minorPt);
                    ratio = minorRadius / majorRadius;
                    ptEnd = trMatrix.PtXMat(ptEnd);
                    // The sampling below mirrors the centre's X again for a negative extrusion, so
                    // the centre is stored unmirrored.
                    newEllipse.Point = cadEllipse.Extrusion.Z < 0 ? new DPoint(-ptCenter.X, ptCenter.Y, ptCenter.Z) : ptCenter;
                    newEllipse.Radius = majorRadius;
                    newEllipse.Ratio = ratio;
                    newEllipse.Angle = rdn;

                }

                string strColor = newEllipse.Color.ToKnownColor().ToString();
                if (newEllipse.Closed || MathUtil.IsEqual(startAngle, endAngle))
                {
                    PatternEllipse patEllipse = new PatternEllipse();

                    patEllipse.origin = new DPoint2d(ptCenter.X, ptCenter.Y);
                    // length and width are full axis lengths. For example, major radius 4 and
                    // ratio 0.5 give length 8 and width 4.
                    patEllipse.length = majorRadius * 2;
                    patEllipse.width = majorRadius * ratio * 2;
                    patEllipse.angle = rdn;

                    patEllipse.layerName = layerName;
                    patEllipse.lineTypeName = lineType;
                    patEllipse.colorName = strColor;

                    patColl.ellipses.Add(patEllipse);
                }
                else
                {
                    double  tmpStartAng = startAngle, tmpEndAng = endAngle ;

                    List<DPoint> ptList = new List<DPoint>();
                    // Unwraps a range that crosses 0. For example, 300 to 30 becomes 300 to 390.
                    if (tmpEndAng < tmpStartAng)
                    {
                        tmpEndAng = tmpEndAng + 360;
                    }
                    double angStep = 6.0;
                    // For 0 to 90, this samples 0, 6, …, 84, and the end param 90 is then added,
                    // giving 16 points and 15 segments.
                    while (tmpStartAng < tmpEndAng)
                    {
                        ptList.Add(GetPointAtParam(newEllipse, tmpStartAng));
                        tmpStartAng += angStep;
                    }

                    ptList.Add(GetPointAtParam(newEllipse, tmpEndAng));

                    for (int i=1;i<ptList.Count; i++)
                    {
                        CADLine cadLine = new CADLine();
                        cadLine.Point = ptList[i - 1];
                        cadLine.Point1 = ptList[i];
                        cadLine.Layer = newEllipse.Layer;
                        cadLine.LineType = new CADLineType();

                        cadLine.LineType.Name = "Continuous";
                        Export(cadLine, ref patColl, ref dimColl, CADMatrix.Identity, new DPoint());
                    }

                }
                return true;
            }

            /// <summary>
            /// Stores only the position and layer name. Points keep their own layer even inside
            /// inserts, and no colour or line type is recorded.
            /// </summary>
            private static bool ExportPoint(CADEntity entity, ref PatternCollection patColl, ref DimensionCollection dimColl, CADMatrix trMatrix)
            {

                CADPoint cadPoint = (CADPoint)entity;
                DPoint point = cadPoint.Point;
                string layerName = entity.Layer.Name;
                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    point = trMatrix.PtXMat(point);
                }
                PatternPoint pPoint = new PatternPoint();
                pPoint.origin = new DPoint2d(point.X, point.Y);
                pPoint.layerName = layerName;

                patColl.points.Add(pPoint);
                return true;

            }


            /// <summary>
            /// The spline is drawn through the library's PolyPoints approximation as consecutive
            /// straight lines. These go to ExportLine directly, so the parent matrix is applied
            /// there. Every call appends one collection to spPatCollList. When storing splines
            /// apart is off, that collection holds no lines.
            /// </summary>
            private static bool ExportSpline(CADEntity entity, ref  PatternCollection patColl, ref DimensionCollection dimColl, CADMatrix trMatrix)
            {
                CADSpline spline = entity as CADSpline;
                CADMatrix matTr = new CADMatrix(trMatrix.Data);
                int nFit, nControl;
                nFit = spline.FitCount;
                nControl = spline.ControlCount;
                List<DPoint> listPt = new List<DPoint>();
                if (!isProcessSpline)
                {
                    isProcessSpline = true;
                    spPatColl = new PatternCollection();
                }

                string layerName = entity.Layer.Name;
                string lineType = entity.LineType.Name;
                CADCollection<DPoint> ptColl = spline.PolyPoints;
                int count = 0;
                foreach (DPoint pt in ptColl)
                {
                    // For a closed spline, the last point is placed first, so the closing segment
                    // comes first. Points A, B, C give C-A, A-B and B-C.
                    if (spline.Closed && count == 0)
                    {
                        listPt.Add(ptColl[ptColl.Count - 1]);
                    }
                    listPt.Add(pt);
                    count++;
                }

                for (int i = 1; i < listPt.Count; i++)
                {
                    CADLine line = new CADLine();
                    line.Point = listPt[i - 1];
                    line.Point1 = listPt[i];

                    line.Layer = entity.Layer;
                    // The line gets a line type of its own, so the entity's line type keeps its
                    // name.
                    line.LineType = new CADLineType();
                    line.LineType.Name = "Continuous";

                    ExportLine(line, ref patColl, ref dimColl, trMatrix);

                }

                if (isProcessSpline)
                {
                    isProcessSpline = false;
                    spPatCollList.Add(spPatColl);
                }

                    return true;
            }

            /// <summary>
            /// The insert's own matrix is applied before the parent matrix, so nested inserts
            /// transform from the inside out. Block entities are exported with this combined
            /// matrix. scale starts from insert.Scale and is combined with trScale through
            /// DPoint.Scale before being passed down, where arcs and circles compare its X and Y.
            /// </summary>
            private static bool ExportInsert(CADEntity entity, ref PatternCollection patColl,
                ref DimensionCollection dimColl, CADMatrix trMatrix, DPoint trScale)
            {
                CADInsert insert = entity as CADInsert;
                CADMatrix mat = GetTransformMatrix(insert);


                DPoint scale = insert.Scale;
                scale.Scale(trScale);
                // Only the outermost insert (depth 1) sets g_layerName and g_Entity. Lines and
                // circles at any depth below it report that layer. Decrementing after the loop
                // keeps the depth balanced for the next sibling. An exception partway through
                // leaves it raised until GetPatternsAndDims resets it for the next file.
                g_insertDepth++;
                if (g_insertDepth == 1)
                {
                    
                    g_layerName = insert.Layer.Name;
                    g_Entity = entity;
                }
                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    mat = CADMatrix.MatXMat(mat, trMatrix);
                }
                for (int i = 0; i < insert.Block.Count; i++)
                {
                    Export(insert.Block.Entities[i], ref patColl, ref dimColl, mat, scale);
                }

                g_insertDepth--;
                if(g_insertDepth == 0)
                {
                    
                    g_Entity = null;
                }

                return true;
            }

            /// <summary>
            /// Exports the block once per grid cell. For example, 2 rows and 3 columns give 6
            /// copies, and 0 rows or columns give none. The insert depth is not raised here, so a
            /// minsert does not set g_layerName and its lines and circles report the layer of any
            /// insert around it.
            /// </summary>
            private static bool ExportMInsert(CADEntity entity, ref PatternCollection patColl,
                ref DimensionCollection dimColl,
                CADMatrix trMatrix, DPoint trScale)
            {
                CADMInsert mInsert = entity as CADMInsert;

                DPoint scale = mInsert.Scale;
                scale.Scale(trScale);
                for (int i = 0; i < mInsert.NumRows; i++)
                {
                    for (int j = 0; j < mInsert.NumCols; j++)
                    {
                        CADMatrix mat = GetTransformMatrix(mInsert, i, j, trMatrix);
                        for (int ii = 0; ii < mInsert.Block.Count; ii++)
                        {
                            Export(mInsert.Block.Entities[ii], ref patColl, ref dimColl, mat, scale);
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Line type of the outermost MText being exported. The MText call that set it clears
            /// it when done.
            /// </summary>
            private static CADLineType g_lineType = null;
            private static CADEntity g_Entity = null;

           /// <summary>
           /// Only Text entities inside the MText's block are exported, each as a clone, with the
           /// MText's own transform applied before the parent matrix. Other block entities are
           /// skipped.
           /// </summary>
           private static bool ExportMText(CADEntity entity, ref PatternCollection patColl,
              ref DimensionCollection dimColl, CADMatrix trMatrix)
            {
                CADMText mText = entity as CADMText;

                CADLineType ly = mText.LineType;
                bool isDeleteLineType = false;
                if(g_lineType == null)
                {
                    g_lineType = mText.LineType;
                    isDeleteLineType = true;
                }

                for (int i = 0; i < mText.Block.Count; i++)
                {
                    CADMatrix mat = GetTransformMatrix(mText);
                    CADMatrix trMat = CADMatrix.MatXMat(mat, trMatrix);
                    CADEntity en = mText.Block.Entities[i];
                    if(en.EntType != EntityType.Text)
                    {
                        continue;                     
                    }
                    CADText ct = new CADText();
                    ct.Clone(en);
                    ExportText(ct, ref patColl, ref dimColl, trMat);

                }

                if(isDeleteLineType)
                {
                    g_lineType = null;
                }

                return true;
            }

            /// <summary>
            /// The note is placed at the centre of the text's box. Its type comes from the rotation
            /// in degrees: up to 45 or above 315 gives NOTE, up to 135 gives NOTE90, up to 225
            /// gives NOTE180, and anything else gives NOTE270. For example, 100 gives NOTE90 and
            /// 300 gives NOTE270. The rotation is read after any transform, so an insert's rotation
            /// counts.
            /// </summary>
            private static bool ExportText(CADEntity entity, ref PatternCollection patColl,
                ref DimensionCollection dimColl, CADMatrix trMatrix)
            {
                CADText text = entity as CADText;
                DRect box = text.Box;
               DPoint pt =  box.Center;

                if (!trMatrix.Equals(CADMatrix.Identity))
                {
                    pt = trMatrix.PtXMat(box.Center);
                    // A copy is carried, so that a block's text stays as read for its next insert.
                    text = new CADText();
                    text.Clone(entity);
                    Transformer.Transform(text, trMatrix);
                }


                Dimension dim = new Dimension();
                double dimAngle = text.Rotation;
                if (dimAngle <= 45 || dimAngle > 315)
                {
                    dim.type = NOTE;
                }
                else if (dimAngle <= 135)
                {
                    dim.type = NOTE90;
                }
                else if (dimAngle <= 225)
                {
                    dim.type = NOTE180;
                }
                else
                {
                    dim.type = NOTE270;
                }

                dim.textPt = new DPoint2d();
                dim.textPt.X = pt.X;
                dim.textPt.Y = pt.Y;
                dim.textHeight = text.Height;
                dim.textAspect = text.XScale;

                dim.text = text.Text;
                if (!(text.Layer == null) && string.IsNullOrEmpty(text.Layer.Name))
                {
                    dim.layername = text.Layer.Name;
                }

                dim.layername = text.Layer.Name;

                dim.colorName = text.Color.ToKnownColor().ToString();

                // Every note gets this fixed line-type name regardless of the text's own line
                // type.
                dim.lineTypeName = "Bylayer";


                dimColl.dimList.Add(dim);
                return true;
            }

            /// <summary>
            /// Each face becomes its edges v1-v2, v2-v3 and v3-v4, skipping any shorter than
            /// 0.00001, plus a closing edge v1-v4 that is always sent to ExportLine. Math.Abs drops
            /// the hidden-edge sign, so hidden edges are exported like visible ones.
            /// </summary>
            private static bool ExportPolyFaceMesh(CADEntity entity, ref PatternCollection patColl,
               ref DimensionCollection dimColl, CADMatrix trMatrix, DPoint trScale)
            {

                CADPolyLine polyLine = (CADPolyLine)entity;
                CADMatrix matTr = new CADMatrix(trMatrix.Data);
                List<CADEntity> entityList = new List<CADEntity>();

                string layerName = entity.Layer.Name;
                string lineType = entity.LineType.Name;

              
                int M = polyLine.MeshM;
                int N =  polyLine.MeshN;
                // In a polyface mesh, the records from index MeshM onward are face records. Each
                // one refers to vertices by 1-based index, which is why 1 is subtracted below. A
                // negative index marks a hidden edge, and a fourth index of 0 a triangle, whose
                // fourth corner repeats the third.
                for(int i = M; i<polyLine.Count;i++)
                {
                    CADVertex vIndex = polyLine.Entities[i] as CADVertex;
                    int index4 = vIndex.PolyFaceVertexIndex4 == 0 ? vIndex.PolyFaceVertexIndex3 : vIndex.PolyFaceVertexIndex4;
                    CADVertex v1 = polyLine.Entities[Math.Abs(vIndex.PolyFaceVertexIndex1) - 1] as CADVertex;
                    CADVertex v2 = polyLine.Entities[Math.Abs(vIndex.PolyFaceVertexIndex2) - 1] as CADVertex;
                    CADVertex v3 = polyLine.Entities[Math.Abs(vIndex.PolyFaceVertexIndex3) - 1] as CADVertex;
                    CADVertex v4 = polyLine.Entities[Math.Abs(index4) - 1] as CADVertex;

                    List<DPoint> pts = new List<DPoint>();

                    pts.Add(v1.Point);
                    pts.Add(v2.Point);
                    pts.Add(v3.Point);
                    pts.Add(v4.Point);




                    for (int j = 1; j < pts.Count; j++)
                    {
                        if (DPoint.Distance(pts[j - 1], pts[j]) < 0.00001) continue;

                        CADLine line = new CADLine();

                        line.Point = pts[j - 1];
                        line.Point1 = pts[j];

                        line.Layer = entity.Layer;
                        line.LineType = new CADLineType();

                        line.LineType.Name = "Continuous";

                        ExportLine(line, ref patColl, ref dimColl, trMatrix);
                    }
                    CADLine lineTemp = new CADLine();
                    lineTemp.Point = pts[0];
                    lineTemp.Point1 = pts[3];
                    lineTemp.Layer = entity.Layer;
                    lineTemp.LineType = new CADLineType();
                    lineTemp.LineType.Name = "Continuous";
                    ExportLine(lineTemp, ref patColl, ref dimColl, trMatrix);
                }


                return true;
            }

            /// <summary>
            /// Each vertex connects to the next. The last vertex connects back to the first only
            /// when the polyline is closed and has at least two vertices, so 3 vertices give 2
            /// segments when open and 3 when closed. A zero bulge gives a line; otherwise an arc is
            /// built from the bulge, where by the DXF convention a bulge of 1 is a half circle. An
            /// arc with zero radius falls back to a line.
            /// </summary>
            private static bool ExportPolyLine(CADEntity entity, ref PatternCollection patColl,
                ref DimensionCollection dimColl, CADMatrix trMatrix, DPoint trScale)
            {

                CADPolyLine polyLine = (CADPolyLine)entity;
                CADMatrix matTr = new CADMatrix(trMatrix.Data);
                if (polyLine.IsPolyFaceMesh)
                {
                    return ExportPolyFaceMesh(entity, ref patColl, ref dimColl, trMatrix, trScale);
                }
                List<CADEntity> entityList = new List<CADEntity>();

                string layerName = entity.Layer.Name;
                string lineType = entity.LineType.Name;

                int count = 0;
                int vxCount = polyLine.Entities.Count;

                foreach (CADVertex v in polyLine.Entities)
                {
                    double bulge = v.Bulge;

                    DPoint pt1 = DPoint.Empty;
                    DPoint pt2 = DPoint.Empty;
                    if (count == vxCount - 1)
                    {
                        if (!polyLine.Closed || vxCount < 2)
                        {
                            break;
                        }
                        pt1 = v.Point;
                        pt2 = (polyLine.Entities[0] as CADVertex).Point;
                    }
                    else
                    {
                        pt1 = v.Point;
                        pt2 = (polyLine.Entities[count + 1] as CADVertex).Point;
                    }

                    if (MathUtil.IsZero(bulge))
                    {
                        CADLine line = new CADLine();

                        line.Point = pt1;
                        line.Point1 = pt2;

                        line.Layer = new CADLayer();
                        line.Layer.Clone(polyLine.Layer);
                        line.LineType = new CADLineType();
                        line.LineType.Clone(polyLine.LineType);
                        entityList.Add(line);

                    }
                    else
                    {
                        CADArc arc = MathUtil.ArcFromBulge(pt1, pt2, bulge);
                        if (MathUtil.IsZero(arc.Radius))
                        {
                            CADLine line = new CADLine();

                            line.Point = pt1;
                            line.Point1 = pt2;

                            line.Layer = new CADLayer();
                            line.Layer.Clone(polyLine.Layer);
                            line.LineType = new CADLineType();
                            line.LineType.Clone(polyLine.LineType);

                            entityList.Add(line);
                        }
                        else
                        {
                            // The extrusion is forced to +Z, so ExportArc does not mirror the arc
                            // built from the bulge.
                            arc.Extrusion = new DPoint(0, 0, 1);
                            arc.Layer = new CADLayer();
                            arc.Layer.Clone(polyLine.Layer);
                            arc.LineType = new CADLineType();
                            arc.LineType.Clone(polyLine.LineType);

                            entityList.Add(arc);
                        }
                    }
                    count++;

                }

                // Segments are sent back through Export with the same matrix and scale, so
                // transforms, invisible-layer skipping and the ellipse fallback for unequal scale
                // all apply to them.
                foreach (CADEntity en in entityList)
                {
                    Export(en, ref patColl, ref dimColl, trMatrix, trScale);
                }

                return true;
            }

            private static bool ExportSolid(CADEntity entity, ref PatternCollection patColl,
                ref DimensionCollection dimColl, CADMatrix trMatrix)
            {
                return true;
            }

            private static bool ExportTrace(CADEntity entity, ref PatternCollection patColl,
                ref DimensionCollection dimColl, CADMatrix trMatrix)
            {
                return true;
            }

            private static CADArc TransformCADArc(CADArc arc, CADMatrix trMatrix)
            {
                return arc;
            }

            /// <summary>
            /// Serializes with DataContractJsonSerializer into a memory buffer and decodes the
            /// bytes as UTF-8. This is a different serializer from the JsonFormatter used by the
            /// other toJsonString methods.
            /// </summary>
            public static string PatCollListToJsonString(List<PatternCollection> patCollList)
            {
                MemoryStream stream = new MemoryStream();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<PatternCollection>));
                serializer.WriteObject(stream, patCollList);

                byte[] bytes = stream.ToArray();
                stream.Close();
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }

        }

       

       

        /// <summary>
        /// 2D point used in the JSON records. Exporters copy only X and Y from the library's 3D
        /// points.
        /// </summary>
        [Serializable]
        public struct DPoint2d
        {
            public double X;
            public double Y;

            public DPoint2d(double x, double y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// origin is the start point for lines, the centre for arcs, circles and ellipses, and the
        /// position for points.
        /// </summary>
        [Serializable]
        public class PatternBase
        {
            public string layerName;
            public string lineTypeName;
            public DPoint2d origin;

            public string colorName;
        }

        [Serializable]
        public class PatternPoint : PatternBase
        {
        }

        /// <summary>
        /// ExportLine fills dx and dy. The bend fields keep their defaults here and travel through
        /// JSON unchanged.
        /// </summary>
        [Serializable]
        public class PatternLine : PatternBase
        {
            public double dx;
            public double dy;
            public bool isBendLine;
            public float bendAngle;
            public float bendRadius;
            public float bendDeduction;
            public int groupId;
            public int bendType;
        }

        /// <summary>
        /// Angles are in radians. moveAngle is a counter-clockwise sweep that ExportArc keeps
        /// non-negative.
        /// </summary>
        [Serializable]
        public class PatternArc : PatternBase
        {
            public double radius;
            public double startAngle;
            public double moveAngle;
        }

        [Serializable]
        public class PatternCircle : PatternBase
        {
            public double radius;
        }

        /// <summary>
        /// length and width are full axis lengths; angle is the major-axis direction in radians.
        /// </summary>
        [Serializable]
        public class PatternEllipse : PatternBase
        {
            public double length;
            public double width;
            public double angle;
        }

        [Serializable]
        public class PatternTriangle
            : PatternBase
        {
            public double width;
            public double height;
            public double angle;
        }

        [Serializable]
        public class PatternRectangle
            : PatternBase
        {
            public double length;
            public double width;
            public double angle;
        }

        [Serializable]
        public class PatternCollection
        {
            public List<PatternPoint> points = new List<PatternPoint>();
            public List<PatternLine> lines = new List<PatternLine>();
            public List<PatternArc> arcs = new List<PatternArc>();
            public List<PatternCircle> circles = new List<PatternCircle>();
            public List<PatternEllipse> ellipses = new List<PatternEllipse>();
            public List<PatternRectangle> rectangles = new List<PatternRectangle>();
            public List<PatternTriangle> triangles = new List<PatternTriangle>();

            /// <summary>
            /// Total number of records across all seven lists.
            /// </summary>
            public int Count
            {
                get
                {
                    return points.Count + lines.Count + arcs.Count + circles.Count + ellipses.Count + rectangles.Count +
                           triangles.Count;
                }
            }

            public void ClearAll()
            {
                points.Clear();
                lines.Clear();
                arcs.Clear();
                ellipses.Clear();
                circles.Clear();
                ellipses.Clear();
                rectangles.Clear();
                triangles.Clear();
            }

            /// <summary>
            /// GetPatternsAndDims writes with this and ExportDxfDwg and ExportDxfDwgA read with
            /// fromJsonString, both through JsonFormatter, so the field names form the exchange
            /// format.
            /// </summary>
            public static string toJsonString(PatternCollection patColl)
            {
                return JsonFormatter.SerializeObject(patColl);
            }

            public static PatternCollection fromJsonString(string strPatterns)
            {
                return JsonFormatter.DeserializeObject<PatternCollection>(strPatterns);
            }

        }
    }
}
