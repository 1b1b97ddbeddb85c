namespace LicenseManager.Tools
{
    /// <summary>
    /// One row of the DiagnosticsDlg grid.
    /// </summary>
    public class CheckList
    {
        public string Item { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
