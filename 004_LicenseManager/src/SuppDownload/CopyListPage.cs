using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace LicenseManager.SuppDownload
{
    /// <summary>
    /// Lists the files of the packup with their destinations when shown, and copies them when the
    /// wizard moves on.
    /// </summary>
    public partial class CopyListPage : UserControl, ISuppWizardPage
    {
        public event EventHandler ProcessFinished;

        private readonly SuppWizardHelper _helper;

        public CopyListPage(SuppWizardHelper helper)
        {
            InitializeComponent();
            _helper = helper;
        }

        public string ApplyButtonText { get { return "Next >"; } }

        public bool IsCancellable { get { return true; } }

        public bool OnApply()
        {
            using (ZipArchive archive = ZipFile.OpenRead(_helper.PackupPath))
            {
                foreach (SuppZipEntry entry in _helper.SuppZipEntries)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(entry.Destination));
                    archive.GetEntry(entry.EntryName).ExtractToFile(entry.Destination, true);
                }
            }
            return true;
        }

        public void OnCancel()
        {
        }

        /// <summary>
        /// Files under a top folder Machines, Drivers or Documents go below the matching folder of
        /// AP100US; other files, and folders AP100US does not have, are left out. For example,
        /// "Machines/M1/a.mac" goes to MachinesPath\M1\a.mac.
        /// </summary>
        private string GetDestination(string entryName)
        {
            int slash = entryName.IndexOf('/');
            string topFolder = slash > 0 ? entryName.Substring(0, slash) : string.Empty;
            string folder = null;
            if (topFolder.Equals("Machines", StringComparison.OrdinalIgnoreCase))
                folder = _helper.MachinesPath;
            else if (topFolder.Equals("Drivers", StringComparison.OrdinalIgnoreCase))
                folder = _helper.DriversPath;
            else if (topFolder.Equals("Documents", StringComparison.OrdinalIgnoreCase))
                folder = _helper.DocumentsPath;

            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, entryName.Substring(slash + 1));
        }

        /// <summary>
        /// Listing runs on Load, because in download mode the packup only exists once the download
        /// page is done. A packup that cannot be read is reported here and Next stays disabled.
        /// </summary>
        private void CopyListPage_Load(object sender, EventArgs e)
        {
            _helper.SuppZipEntries.Clear();
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(_helper.PackupPath))
                {
                    foreach (ZipArchiveEntry zipEntry in archive.Entries)
                    {
                        string destination = GetDestination(zipEntry.FullName);
                        // Folder entries end with '/' and have an empty Name.
                        if (destination == null || zipEntry.Name.Length == 0)
                            continue;

                        _helper.SuppZipEntries.Add(new SuppZipEntry { EntryName = zipEntry.FullName, Destination = destination });
                        copyListView.Items.Add(new ListViewItem(new[] { zipEntry.FullName, destination }));
                    }
                }
            }
            catch (Exception ex)
            {
                labelCopy.Text = "Cannot read the packup: " + ex.Message;
                return;
            }

            labelCopy.Text = $"{_helper.SuppZipEntries.Count} file(s) will be copied. Click Next to copy them.";
            ProcessFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
