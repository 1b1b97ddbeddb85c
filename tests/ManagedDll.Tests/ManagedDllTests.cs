/*
 * Calls the managed DLL's exports with unmanaged ANSI strings and pointer out-parameters, then
 * reads the BSTR results back through their length prefix. Input strings come from
 * StringToHGlobalAnsi and are tracked in a list that is freed on Dispose. Each test instance
 * writes into its own temp folder, which is deleted on Dispose. Sample drawings are read from a
 * data folder next to the test assembly.
 */
using System.Runtime.InteropServices;
using ManagedDll;
using Xunit;

namespace ManagedDll.Tests
{
    // One class: Module1 and CadNetCS keep their helper, spline and bend state in statics.
    public unsafe class ManagedDllTests : IDisposable
    {
        private readonly List<IntPtr> strings = new List<IntPtr>();
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "managed-" + Guid.NewGuid().ToString("N"));

        public ManagedDllTests()
        {
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            // Every pointer handed out by Ansi is freed here, after all exports that read it have
            // returned.
            strings.ForEach(Marshal.FreeHGlobal);
            Directory.Delete(outDir, true);
        }

        /// <summary>
        /// The pointer stays valid until Dispose, so one string can be passed to several calls, as
        /// patternText is.
        /// </summary>
        private sbyte* Ansi(string text)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(text);
            strings.Add(p);
            return (sbyte*)p;
        }

        private sbyte* Data(string name)
        {
            return Ansi(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name));
        }

        private string Out(string name)
        {
            return Path.Combine(outDir, name);
        }

        /// <summary>
        /// Reads a BSTR through its length prefix and checks its terminator.
        /// </summary>
        private static string Bstr(char* text)
        {
            // A BSTR keeps its byte count in the four bytes just before the first char, so index
            // -1 on an int pointer reads it. Dividing by sizeof(char), which is 2, gives the char
            // count: a prefix of 10 means 5 chars.
            int length = ((int*)text)[-1] / sizeof(char);
            // The char just past the counted ones must be the terminator.
            Assert.Equal('\0', text[length]);
            return new string(text, 0, length);
        }

        [Fact]
        public void GetLayerLineType_HandsBackLayersAndLineTypesAsBstrs()
        {
            char* layers = null, lineTypes = null;

            // A return of 1 means success. A missing file returns 0 and still hands back an empty
            // BSTR for layers.
            Assert.Equal(1, Module1.GetLayerLineType(Data("shapes.dxf"), &layers, &lineTypes));
            Assert.StartsWith("{\"layerList\":[{\"layerName\":\"0\"", Bstr(layers));
            Assert.Contains("\"lineTypeName\":\"DASHED\"", Bstr(lineTypes));

            Assert.Equal(0, Module1.GetLayerLineType(Ansi(Out("missing.dxf")), &layers, &lineTypes));
            Assert.Equal("", Bstr(layers));
        }

        [Fact]
        public void ImportDxfDwg_ThicknessAndSplines_ComeFromTheSameDrawing()
        {
            char* patterns = null, dimensions = null, splines = null;
            float thickness = 0;

            Module1.SetIsStoreSplineAlone(true);
            Assert.Equal(1, Module1.ImportDxfDwg(Data("shapes.dxf"), &patterns, &dimensions));
            Assert.Contains("\"layerName\":\"CUT\"", Bstr(patterns));
            Assert.Contains("\"text\":\"HELLO\"", Bstr(dimensions));
            // Thickness follows the most recent import: 1.5 after shapes.dxf, and 0 with a 0
            // return after more.dxf.
            Assert.Equal(1, Module1.GetDxfThickness(&thickness));
            Assert.Equal(1.5f, thickness);
            Assert.Equal(1, Module1.GetSplineList(&splines));
            Assert.Contains("\"layerName\":\"MARK\"", Bstr(splines));

            // Once the list is cleared and storage is off, GetSplineList returns 0 and an empty
            // BSTR.
            Module1.ClearSplineList();
            Module1.SetIsStoreSplineAlone(false);
            Assert.Equal(0, Module1.GetSplineList(&splines));
            Assert.Equal("", Bstr(splines));

            Assert.Equal(1, Module1.ImportDxfDwg(Data("more.dxf"), &patterns, &dimensions));
            Assert.Equal(0, Module1.GetDxfThickness(&thickness));
            Assert.Equal(0f, thickness);
        }

        [Fact]
        public void ExportDxfDwgA_AndExportDxfDwg_WriteDrawingsThatLoadAgain()
        {
            char* patterns = null, dimensions = null, again = null, dimensionsAgain = null;
            Assert.Equal(1, Module1.ImportDxfDwg(Data("shapes.dxf"), &patterns, &dimensions));
            sbyte* patternText = Ansi(Bstr(patterns));

            // ExportDxfDwgA also takes the dimensions, so importing its output must bring the
            // HELLO text back.
            Assert.Equal(1, Module1.ExportDxfDwgA(patternText, Ansi(Bstr(dimensions)), Ansi(Out("a.dxf")), Ansi("dxf"), Ansi("AC1015")));
            Assert.Equal(1, Module1.ImportDxfDwg(Ansi(Out("a.dxf")), &again, &dimensionsAgain));
            Assert.Contains("\"text\":\"HELLO\"", Bstr(dimensionsAgain));

            // ExportDxfDwg takes no dimensions, so the reloaded drawing has an empty dimList; the
            // same call with dwg as the type returns 0.
            Assert.Equal(1, Module1.ExportDxfDwg(patternText, Ansi(Out("b.dxf")), Ansi("dxf"), Ansi("AC1015")));
            Assert.Equal(1, Module1.ImportDxfDwg(Ansi(Out("b.dxf")), &again, &dimensionsAgain));
            Assert.Equal("{\"dimList\":[]}", Bstr(dimensionsAgain));
            Assert.Equal(0, Module1.ExportDxfDwg(patternText, Ansi(Out("b.dwg")), Ansi("dwg"), Ansi("AC1015")));
        }

        [Fact]
        public void LoadFileAndConvert_AnswerThroughErrStr()
        {
            CadNetCppHelper helper = CadNetCppHelper.Instance();
            // An 8 KB stack buffer receives the error text as a null-terminated ANSI string, which
            // must be empty after a success.
            sbyte* error = stackalloc sbyte[8192];

            Assert.Equal(1, helper.LoadFile(Data("shapes.dxf"), error));
            Assert.Equal("", new string(error));
            Assert.Equal(1, helper.ConvertDWGDXF(Data("shapes.dxf"), Ansi(Out("c.dxf")), error));
            Assert.Equal(1, helper.LoadFile(Ansi(Out("c.dxf")), error));

            // A failed load or conversion returns 0 and puts the missing file's name into the
            // error text.
            Assert.Equal(0, helper.LoadFile(Ansi(Out("missing.dxf")), error));
            Assert.Contains("missing.dxf", new string(error));
            Assert.Equal(0, helper.ConvertDWGDXF(Ansi(Out("missing.dxf")), Ansi(Out("d.dxf")), error));
            Assert.Contains("missing.dxf", new string(error));
            // Converting to a .dwg target returns 0, and no file is left behind.
            Assert.Equal(0, helper.ConvertDWGDXF(Data("shapes.dxf"), Ansi(Out("d.dwg")), error));
            Assert.False(File.Exists(Out("d.dwg")));
        }
    }
}
