/*
 * Exposes a CAD file library to native callers through pointer-based entry points that return 1
 * for success and 0 for failure. Module1 holds the static entry points and forwards each call to a
 * CadNetCppHelper. That helper turns ANSI input strings into managed strings, calls its wrapper
 * object, and hands results back either as BSTRs the caller must free or by copying into caller
 * buffers. The export and layer calls build a fresh helper for each call. Import, the spline-list
 * calls and the thickness call share one static helper, so any state its wrapper keeps between
 * calls is visible across them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

internal class Module1 {
    /// <summary>
    /// Returns a new BSTR copied from a zero-terminated UTF-16 string. The caller that receives it
    /// owns it and must release it with SysFreeString.
    /// </summary>
    [DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "SysAllocString")]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* SysAllocString(char* p0);

    /// <summary>
    /// Builds and initializes its own wrapper and always returns 1, whatever the wrapper's test
    /// call does.
    /// </summary>
    internal static int Test() {
        CadNetCSharpWrapper.CadNetCS cad = new CadNetCSharpWrapper.CadNetCS();
        cad.Initialize("Sample Licensee Corp", "licensee@company.example", "LICENSE_KEY_PLACEHOLDER");
        cad.test();
        return 1;
    }

    /// <summary>
    /// The helper already returns 1 or 0, so the mapping keeps that value and turns any other
    /// nonzero result into 1.
    /// </summary>
    internal static unsafe int GetLayerLineType(sbyte* inFileName, char** pStrLayers, char** pStrLineTypes) {
        using (ManagedDll.CadNetCppHelper helper = new ManagedDll.CadNetCppHelper()) {
            return helper.GetLayerLineType(inFileName, pStrLayers, pStrLineTypes) == 0 ? 0 : 1;
        }
    }

    /// <summary>
    /// Uses the shared helper rather than a fresh one, so a later GetSplineList or ClearSplineList
    /// call acts on the same wrapper this import used.
    /// </summary>
    internal static unsafe int ImportDxfDwg(sbyte* inFileName, char** pstrPatterns, char** pStrDimensions) {
        return ManagedDll.CadNetCppHelper.Instance().ImportDxfDwg(inFileName, pstrPatterns, pStrDimensions) == 0 ? 0 : 1;
    }

    internal static unsafe int GetSplineList(char** pStrPatCollList) {
        return ManagedDll.CadNetCppHelper.Instance().GetSplineList(pStrPatCollList);
    }

    /// <summary>
    /// Turns the helper's bool into 1 or 0. The thickness is written to the pointer whatever the
    /// result.
    /// </summary>
    internal static unsafe int GetDxfThickness(float* thickness) {
        return ManagedDll.CadNetCppHelper.Instance().GetDxfThickness(thickness) ? 1 : 0;
    }

    /// <summary>
    /// A new helper is built, and its wrapper initialized, on every export, then disposed when the
    /// call ends.
    /// </summary>
    internal static unsafe int ExportDxfDwgA(sbyte* strPatterns, sbyte* strDims, sbyte* outFileName, sbyte* type, sbyte* version) {
        using (ManagedDll.CadNetCppHelper helper = new ManagedDll.CadNetCppHelper()) {
            return helper.ExportDxfDwgA(strPatterns, strDims, outFileName, type, version) ? 1 : 0;
        }
    }

    internal static unsafe int ExportDxfDwg(sbyte* strPatterns, sbyte* outFileName, sbyte* type, sbyte* version) {
        using (ManagedDll.CadNetCppHelper helper = new ManagedDll.CadNetCppHelper()) {
            return helper.ExportDxfDwg(strPatterns, outFileName, type, version) ? 1 : 0;
        }
    }

    /// <summary>
    /// Goes to the shared helper, so the setting applies to later imports and spline-list reads
    /// made through Instance().
    /// </summary>
    internal static void SetIsStoreSplineAlone(bool b) {
        ManagedDll.CadNetCppHelper.Instance().SetIsStoreSplineAlone(b);
    }

    internal static void ClearSplineList() {
        ManagedDll.CadNetCppHelper.Instance().ClearSplineList();
    }
}

namespace ManagedDll {
    /// <summary>
    /// Every instance, including the shared one, builds and initializes its own wrapper in the
    /// constructor. Instances made with new therefore share no wrapper state with Instance().
    /// </summary>
    public class CadNetCppHelper : IDisposable {
        private CadNetCSharpWrapper.CadNetCS cs;

        public static Dictionary<string, CadNetCppHelper> gHelpers = new Dictionary<string, CadNetCppHelper> {};

        /// <summary>
        /// Created once during type initialization and returned by Instance() from then on.
        /// </summary>
        public static CadNetCppHelper _helper = new CadNetCppHelper();

        public static CadNetCppHelper Instance() {
            return _helper;
        }

        public CadNetCppHelper() {
            CadNetCSharpWrapper.CadNetCS c = new CadNetCSharpWrapper.CadNetCS();
            this.cs = c;
            c.Initialize("Sample Licensee Corp", "licensee@company.example", "LICENSE_KEY_PLACEHOLDER");
        }

        public void InitializeLib() {
            CadNetCSharpWrapper.CadNetCS c = new CadNetCSharpWrapper.CadNetCS();
            this.cs = c;
            c.Initialize("Sample Licensee Corp", "licensee@company.example", "LICENSE_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// Returns 1 if the conversion succeeded and 0 if not. When errStr is not null, the
        /// wrapper's error text is copied there as ANSI, including its terminating zero. The
        /// caller's buffer must hold the whole message plus that zero byte.
        /// </summary>
        public unsafe int ConvertDWGDXF(sbyte* inFileName, sbyte* outFileName, sbyte* errStr) {
            string inFile = Marshal.PtrToStringAnsi((IntPtr)inFileName);
            string outFile = Marshal.PtrToStringAnsi((IntPtr)outFileName);
            bool ret = this.cs.ConvertDwgDxf(inFile, outFile, out string error);
            // The error text is first marshalled into a temporary co-task ANSI block. It is
            // byte-copied from that block and freed afterwards.
            IntPtr errorPtr = Marshal.StringToCoTaskMemAnsi(error);
            sbyte* source = (sbyte*)errorPtr.ToPointer();
            if (errStr != null) {
                sbyte* target = errStr;
                sbyte ch;
                // The do-while writes the terminating zero before it stops. For the message "bad",
                // four bytes are written.
                do {
                    ch = *source;
                    *target = ch;
                    source++;
                    target++;
                } while (ch != 0);
            }
            Marshal.FreeCoTaskMem(errorPtr);
            return ret ? 1 : 0;
        }

        /// <summary>
        /// Follows the same error-copy steps as ConvertDWGDXF, but loads one file.
        /// </summary>
        public unsafe int LoadFile(sbyte* inFileName, sbyte* errStr) {
            string inFile = Marshal.PtrToStringAnsi((IntPtr)inFileName);
            bool ret = this.cs.LoadFile(inFile, out string error);
            IntPtr errorPtr = Marshal.StringToCoTaskMemAnsi(error);
            sbyte* source = (sbyte*)errorPtr.ToPointer();
            if (errStr != null) {
                sbyte* target = errStr;
                sbyte ch;
                do {
                    ch = *source;
                    *target = ch;
                    source++;
                    target++;
                } while (ch != 0);
            }
            Marshal.FreeCoTaskMem(errorPtr);
            return ret ? 1 : 0;
        }

        public CadNetCSharpWrapper.CadNetCS GetCadNetCS() {
            return this.cs;
        }

        public unsafe int GetLayerLineType(sbyte* inFileName, char** pStrLayers, char** pStrLineTypes) {
            string inFile = Marshal.PtrToStringAnsi((IntPtr)inFileName);
            bool ret = this.cs.GetLayerLineType(out string layers, out string lineTypes, inFile);
            // The Unicode text goes into a temporary co-task block, and SysAllocString copies it
            // into a BSTR owned by the caller. The temporary block is then freed. If the string is
            // null, no block is allocated and *pStrLayers is left unchanged.
            IntPtr layersPtr = Marshal.StringToCoTaskMemUni(layers);
            char* layersChars = (char*)layersPtr.ToPointer();
            if (layersChars != null) {
                *pStrLayers = Module1.SysAllocString(layersChars);
            }
            Marshal.FreeCoTaskMem(layersPtr);
            // The same copy-to-BSTR steps are applied to the line-type string, filling
            // *pStrLineTypes.
            IntPtr lineTypesPtr = Marshal.StringToCoTaskMemUni(lineTypes);
            char* lineTypesChars = (char*)lineTypesPtr.ToPointer();
            if (lineTypesChars != null) {
                *pStrLineTypes = Module1.SysAllocString(lineTypesChars);
            }
            Marshal.FreeCoTaskMem(lineTypesPtr);
            return ret ? 1 : 0;
        }

        public unsafe int ImportDxfDwg(sbyte* inFileName, char** pstrPatterns, char** pStrDimensions) {
            string inFile = Marshal.PtrToStringAnsi((IntPtr)inFileName);
            // The patterns and dimensions text come back as BSTRs in the same way. An out pointer
            // is written only when its string is not null.
            bool ret = this.cs.GetPatternsAndDims(out string patterns, out string dimensions, inFile);
            IntPtr patternsPtr = Marshal.StringToCoTaskMemUni(patterns);
            char* patternsChars = (char*)patternsPtr.ToPointer();
            if (patternsChars != null) {
                *pstrPatterns = Module1.SysAllocString(patternsChars);
            }
            Marshal.FreeCoTaskMem(patternsPtr);
            IntPtr dimensionsPtr = Marshal.StringToCoTaskMemUni(dimensions);
            char* dimensionsChars = (char*)dimensionsPtr.ToPointer();
            if (dimensionsChars != null) {
                *pStrDimensions = Module1.SysAllocString(dimensionsChars);
            }
            Marshal.FreeCoTaskMem(dimensionsPtr);
            return ret ? 1 : 0;
        }

        /// <summary>
        /// The spline text is handed out as a BSTR the caller must free. The return is 1 or 0 from
        /// the wrapper's result.
        /// </summary>
        public unsafe int GetSplineList(char** pPatCollList) {
            bool ret = this.cs.GetSplineList(out string splines);
            IntPtr splinesPtr = Marshal.StringToCoTaskMemUni(splines);
            char* splinesChars = (char*)splinesPtr.ToPointer();
            if (splinesChars != null) {
                *pPatCollList = Module1.SysAllocString(splinesChars);
            }
            Marshal.FreeCoTaskMem(splinesPtr);
            return ret ? 1 : 0;
        }

        /// <summary>
        /// The value is copied to *thickness even when the wrapper reports failure.
        /// </summary>
        public unsafe bool GetDxfThickness(float* thickness) {
            bool ret = this.cs.GetDxfThickness(out float value);
            *thickness = value;
            return ret;
        }

        /// <summary>
        /// All five arguments are read as zero-terminated ANSI strings before the wrapper's export
        /// is called.
        /// </summary>
        public unsafe bool ExportDxfDwgA(sbyte* strPatterns, sbyte* strDimensions, sbyte* outputName, sbyte* type, sbyte* version) {
            string patterns = Marshal.PtrToStringAnsi((IntPtr)strPatterns);
            string dimensions = Marshal.PtrToStringAnsi((IntPtr)strDimensions);
            string outputFile = Marshal.PtrToStringAnsi((IntPtr)outputName);
            string fileType = Marshal.PtrToStringAnsi((IntPtr)type);
            string fileVersion = Marshal.PtrToStringAnsi((IntPtr)version);
            return this.cs.ExportDxfDwgA(patterns, dimensions, outputFile, fileType, fileVersion);
        }

        /// <summary>
        /// Same as ExportDxfDwgA, but without the dimensions string.
        /// </summary>
        public unsafe bool ExportDxfDwg(sbyte* strPatterns, sbyte* outputName, sbyte* type, sbyte* version) {
            string patterns = Marshal.PtrToStringAnsi((IntPtr)strPatterns);
            string outputFile = Marshal.PtrToStringAnsi((IntPtr)outputName);
            string fileType = Marshal.PtrToStringAnsi((IntPtr)type);
            string fileVersion = Marshal.PtrToStringAnsi((IntPtr)version);
            return this.cs.ExportDxfDwg(patterns, outputFile, fileType, fileVersion);
        }

        public void SetIsStoreSplineAlone(bool b) {
            this.cs.SetIsStoreSplineAlone(b);
        }

        public void ClearSplineList() {
            this.cs.ClearSplineList();
        }

        /// <summary>
        /// Disposing only drops the reference to the wrapper, so any later call on this helper that
        /// uses the wrapper will fail.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing)
              this.cs = null;
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
