namespace LicenseManager.SuppDownload
{
    /// <summary>
    /// A file of the packup and the path it is copied to.
    /// </summary>
    public class SuppZipEntry
    {
        public string EntryName { get; set; }
        public string Destination { get; set; }
    }
}
