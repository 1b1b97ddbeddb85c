/*
 * Stops with an error box when the license service is not ready, loads Context from the config
 * file, lets the first command-line argument override the mode, then runs the main form.
 */
namespace LicenseManager
{
    using System;

    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!LicenseLibraryProject.LicenseAgentLibrary.IsSystemReady())
            {
                System.Windows.Forms.MessageBox.Show("The license service (HASPLMS) is not installed.", Context.AppTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            };

            // Config loads before the argument check so that an argument replaces the configured
            // appMode.
            Context.Initialize();
            if (args.Length > 0)
            {
                var arg = args[0];

                // Matching is exact and case-sensitive against enum names; any other non-empty
                // argument, SDDJAPI included, forces AP100US, while an empty one keeps the
                // configured mode.
                if (!string.IsNullOrEmpty(arg))
                {
                    if (arg.Equals(AppMode.OFFLINE.ToString()))
                    {
                        Context.AppMode = AppMode.OFFLINE;
                    }
                    else if (arg.Equals(AppMode.TOOLS.ToString()))
                    {
                        Context.AppMode = AppMode.TOOLS;
                    }
                    else if (arg.Equals(AppMode.TRANSFER.ToString()))
                    {
                        Context.AppMode = AppMode.TRANSFER;
                    }
                    else if (arg.Equals(AppMode.INFO.ToString()))
                    {
                        Context.AppMode = AppMode.INFO;
                    }
                    else
                    {
                        Context.AppMode = AppMode.AP100US;
                    }
                }
            }
            // Runs only after the mode is final, because the form constructor reads Context to
            // choose its title and tabs.
            ApplicationConfiguration.Initialize();
            System.Windows.Forms.Application.Run(new LicenseManagerForm());
        }
    }
}
