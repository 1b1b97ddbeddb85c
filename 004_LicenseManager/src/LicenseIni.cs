/*
 * Reads and writes key values in one INI file through the Windows private-profile API, with the
 * file path fixed at construction.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace LicenseManager
{
    public class LicenseIni
    {
        // Define Properties
        public string FilePath { get; set; }

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
            string key, string val, string filepath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,
            string def, StringBuilder retVal, int size, string filepath);

        // Constructor
        public LicenseIni(string path)
        {
            this.FilePath = path;
            // An empty file is created when missing, and Dispose closes the handle File.Create
            // opens so the profile API can later write to the file.
            if (!File.Exists(FilePath))
                File.Create(FilePath).Dispose();
        }

        // Set Value
        public void WriteIniValue(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, this.FilePath);
        }

        // Get Value(Use just string)
        public string ReadIniValue(string section, string key, string def)
        {
            // The API fills at most the buffer size less one for the terminator, so values over
            // 254 characters come back cut short, and a missing key yields def.
            StringBuilder buffer = new StringBuilder(255);
            GetPrivateProfileString(section, key, def, buffer,
                                    255, this.FilePath);
            return buffer.ToString();
        }
    }


}
