using System.Resources;
using System.Windows.Forms;

namespace LicenseManager;

internal static class ApplicationConfiguration
{
    /// <summary>
    /// Initialize basic application configuration.
    /// </summary>
    public static void Initialize()
    {
        // To customize application configuration such as set high DPI settings or default font,
        // see https://aka.ms/applicationconfiguration.
        Application.EnableVisualStyles();
        // These calls must run before the first window exists; SetCompatibleTextRenderingDefault
        // throws once one has been created. On .NET Framework the system-aware DPI mode is
        // declared in app.manifest instead of by a call here.
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
