/*
 * Static helpers for the license tools. They convert Unix time, look up the installed runtime's
 * version among the registry uninstall entries, and wait while still pumping UI messages. They
 * also locate the AP100US install and read its win.ini settings. TryGetRootOfAP100US supplies the
 * root folder that GetConfigValueOfAP100US expects.
 */
namespace LicenseManager
{
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public static class Utility
    {
        public static DateTime ConvertUnixEpochTime(int seconds)
        {
            // seconds counts from the Unix epoch in UTC and the result is converted to local time;
            // 3600 gives 01:00 UTC, shown in the machine's zone.
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return epoch.AddSeconds(seconds).ToLocalTime();
        }

        public static string GetSentinelRuntimeVersion()
        {
            string sentinelRuntimeVersion = string.Empty;

            bool is64bit = Environment.Is64BitOperatingSystem;
            string uninstallKeyPath = string.Empty;
            if (is64bit)
            {
                uninstallKeyPath = "SOFTWARE\\\\WOW6432Node\\\\Microsoft\\\\Windows\\\\CurrentVersion\\\\Uninstall";
            }
            else
            {
                uninstallKeyPath = "SOFTWARE\\\\Microsoft\\\\Windows\\\\CurrentVersion\\\\Uninstall";
            }

            RegistryKey machineKey = Registry.LocalMachine;
            using RegistryKey uninstallKey = machineKey.OpenSubKey(uninstallKeyPath);
            string[] subKeyNames = uninstallKey.GetSubKeyNames();
            // Each uninstall entry is checked for the runtime's DisplayName, and its
            // DisplayVersion is taken. break ends only the value-name loop, so later entries are
            // still scanned and the last match wins. With no match the result is an empty string.
            foreach (var item in subKeyNames)
            {
                using var subkey = uninstallKey.OpenSubKey(item);
                if (subkey != null)
                {
                    string[] valueNames = subkey.GetValueNames();
                    foreach (var valueName in valueNames)
                    {
                        if (valueName == "DisplayName")
                        {
                            if (subkey.GetValue(valueName).ToString() == "Sentinel Runtime")
                            {
                                sentinelRuntimeVersion = subkey.GetValue("DisplayVersion").ToString();
                                break;
                            }
                        }
                    }
                }
            }

            return sentinelRuntimeVersion;
        }

        public static void Delay(int milliseconds)
        {
            // Loops until the wall-clock time passes, pumping messages with DoEvents; the UI keeps
            // painting, but other event handlers, including repeated clicks, can run before Delay
            // returns.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (end > DateTime.Now) Application.DoEvents();
        }

        #region Trace Capturing Tool
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Try get the root path of AP100US software. We assume the software is installed normally, so we search it target directory 
        /// first and current (software infrastructure) second.
        /// </summary>
        /// <param name="root">In case of succeeds, the root of the application.</param>
        /// <returns></returns>
        public static bool TryGetRootOfAP100US(out string root)
        {
            // Looks for cadcam_res.dll first in the executable's folder, then in its parent; on
            // failure root still holds the last folder checked rather than being cleared.
            root = AppDomain.CurrentDomain.BaseDirectory;
            if (File.Exists(Path.Combine(root, "cadcam_res.dll")))
                return true;

            var parent = new DirectoryInfo(root).Parent;
            if (parent != null)
            {
                root = parent.FullName;
                if (File.Exists(Path.Combine(root, "cadcam_res.dll")))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Get configuration value of AP100US. win.ini must be in current (software infrastructure).
        /// </summary>
        /// <param name="rootOfAP100US">The root of AP100US.</param>
        /// <param name="keyName">The key name.</param>
        /// <returns>The configuration value.</returns>
        public static string GetConfigValueOfAP100US(string rootOfAP100US, string keyName)
        {
            StringBuilder buffer = new StringBuilder(256);
            var winIni = Path.Combine(rootOfAP100US, @"Parm\win.ini");
            var hasConfig = GetPrivateProfileString("FabriCAM64bit", "is64bit", "", buffer, buffer.Capacity, winIni);
            // The 64-bit section is used only when its is64bit value parses as a non-zero integer:
            // "1" picks it, while "0", "yes" or a missing key fall back to the other section.
            var is64bit = (hasConfig > 0) && int.TryParse(buffer.ToString(), out var is64bitValue) && (is64bitValue != 0);
            buffer.Clear();
            GetPrivateProfileString(is64bit ? "FabriCAM64bit" : "FabriCAM", keyName, "", buffer, buffer.Capacity, winIni);
            // An absent key yields an empty string, and longer values are cut to fit the
            // 256-character buffer.
            return buffer.ToString();
        }

        #endregion
    }
}
