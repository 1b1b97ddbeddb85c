using System.Runtime.InteropServices;

/// <summary>
/// Does the native program's part: for the DXF file and output folder named on the command line
/// it calls Module1's entry points and CadNetCppHelper's file calls, printing what each returns
/// and reading back the BSTRs it gets.
/// </summary>
static unsafe class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("Usage: ManagedDllExample <drawing.dxf> <output folder>");
            return 1;
        }
        Directory.CreateDirectory(args[1]);
        sbyte* inFile = Ansi(args[0]);
        char* layers = null, lineTypes = null, patterns = null, dimensions = null, splines = null;

        Console.WriteLine("GetLayerLineType: " + Module1.GetLayerLineType(inFile, &layers, &lineTypes));
        Console.WriteLine("  layers: " + Bstr(layers));
        Console.WriteLine("  line types: " + Bstr(lineTypes));

        Module1.SetIsStoreSplineAlone(true);
        Console.WriteLine("ImportDxfDwg: " + Module1.ImportDxfDwg(inFile, &patterns, &dimensions));
        Console.WriteLine("  patterns: " + Bstr(patterns));
        Console.WriteLine("  dimensions: " + Bstr(dimensions));

        float thickness = 0;
        Console.WriteLine("GetDxfThickness: " + Module1.GetDxfThickness(&thickness) + ", thickness " + thickness);

        Console.WriteLine("GetSplineList: " + Module1.GetSplineList(&splines));
        Console.WriteLine("  splines: " + Bstr(splines));
        Module1.ClearSplineList();

        string exportA = Path.Combine(args[1], "exportA.dxf");
        string export = Path.Combine(args[1], "export.dxf");
        Console.WriteLine("ExportDxfDwgA: " + Module1.ExportDxfDwgA(Ansi(Bstr(patterns)), Ansi(Bstr(dimensions)), Ansi(exportA), Ansi("dxf"), Ansi("AC1015")) + " -> " + exportA);
        Console.WriteLine("ExportDxfDwg: " + Module1.ExportDxfDwg(Ansi(Bstr(patterns)), Ansi(export), Ansi("dxf"), Ansi("AC1015")) + " -> " + export);

        sbyte* error = stackalloc sbyte[4096];
        var helper = ManagedDll.CadNetCppHelper.Instance();
        Console.WriteLine("LoadFile(" + exportA + "): " + helper.LoadFile(Ansi(exportA), error) + " " + new string(error));
        string converted = Path.Combine(args[1], "converted.dxf");
        Console.WriteLine("ConvertDWGDXF: " + helper.ConvertDWGDXF(inFile, Ansi(converted), error) + " " + new string(error) + " -> " + converted);
        return 0;
    }

    static sbyte* Ansi(string text)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(text);
    }

    /// <summary>
    /// A BSTR's length in bytes stands in the four bytes before its text.
    /// </summary>
    static string Bstr(char* text)
    {
        return text == null ? null : new string(text, 0, ((int*)text)[-1] / sizeof(char));
    }
}
