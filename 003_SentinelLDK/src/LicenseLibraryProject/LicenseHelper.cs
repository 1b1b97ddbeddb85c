/*
 * Provides machine-level helpers around the licensing runtime. They restart the license manager
 * service, copy the vendor library into the shared HASP folder, check that the library is there,
 * and probe service and server availability. The install and check methods compute the same
 * destination folder: Common Program Files (x86) on a 64-bit OS and Common Program Files
 * otherwise.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Web;

namespace LicenseLibraryProject
{
    using LicenseAgent;
    using global::SentinelLDK;
    using System;
    using System.Runtime;
    using System.Security.Cryptography;
    using static LicenseAgent.Get;

    public static class LicenseHelper
    {
        public static Boolean RestartHASPLMS()
        {
            try
            {
                LicenseCache.RestartHaspService();
                // The status is read once, right after the restart, so a service that is still
                // starting reports false. Exceptions from the restart are rethrown.
                if (HaspExtension.GetHasplmsServiceStatus() == ServiceControllerStatus.Running)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return false;
        }

        public static Boolean InstallVendorLib()
        {
            String libName = "haspvlib_2154103.dll";
            string path = string.Empty;
            try
            {
                var libPath = Environment.CurrentDirectory + "\\" + libName;
                // GetAttributes throws when the library is not in the current directory, which
                // lands in the catch and returns false.
                var dllpath = File.GetAttributes(libPath);

                Boolean isx64 = Environment.Is64BitOperatingSystem;

                String destinationPath = String.Empty;
                if (isx64)
                {
                    destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
                }
                else
                {
                    destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                }

                destinationPath = destinationPath + "\\Aladdin Shared\\HASP\\";

                // File.Copy does not overwrite, so an existing destination file or a missing
                // destination folder also yields false.
                System.IO.File.Copy(libPath, destinationPath + libName);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static Boolean IsServiceRunning()
        {
            Get get = new Get(InformationTypes.Status);

            // The Status query returns Success true even when the runtime is NotReady; it is false
            // only when the check threw.
            return get.Execute().Success;
        }

        public static Boolean IsVendorLibInstalled()
        {
            Boolean isx64 = Environment.Is64BitOperatingSystem;

            String destinationPath = String.Empty;
            if (isx64)
            {
                destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
            }
            else
            {
                destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            }

            destinationPath = destinationPath + "\\Aladdin Shared\\HASP\\haspvlib_2154103.dll";
            try {

                var dllpath = File.GetAttributes(destinationPath);
                return true;
            } 
            catch (Exception ex) {
                return false;
            }
        }


        public static Boolean TestServerUrl()
        {
            return Operation.CheckForInternetConnection();
        }
    }
}
