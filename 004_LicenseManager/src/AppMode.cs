namespace LicenseManager
{
    /// <summary>
    /// The modes Program.Main and LicenseManagerForm.CreateTabs choose between. AP100US comes
    /// first, as the one Context falls back to.
    /// </summary>
    public enum AppMode
    {
        AP100US,
        SDDJAPI,
        OFFLINE,
        TOOLS,
        TRANSFER,
        INFO
    }
}
