/*
 * Runs the supplement wizard end to end against a temporary work folder. The constructor writes a
 * root whose settings point the machine, driver and setup folders into WorkDir, and a setup file
 * made of fixed 260-byte path records. A packup zip is built in memory, then either written to
 * disk for import mode or served by a local HttpListener for download mode. RunThrough presses
 * apply on each page until the wizard hides, and AssertCopiedAndSaved checks where the zip entries
 * landed and how the setup records were rewritten. The failure tests stop at the first page and
 * expect an error label and a disabled apply button.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using LicenseManager.SuppDownload;

namespace LicenseManager.Tests
{
    public class SuppWizardTests : AppTest
    {
        private readonly string _machines;
        private readonly string _drivers;
        private readonly string _setupFile;
        private readonly string _root;

        public SuppWizardTests()
        {
            _machines = Path.Combine(WorkDir, "Machines");
            _drivers = Path.Combine(WorkDir, "Drivers");
            string setup = Path.Combine(WorkDir, "Setup");
            Directory.CreateDirectory(setup);
            // MakeRoot receives KEY=value lines naming the three target folders, and _root later
            // serves as the base for the Manual folder.
            _root = MakeRoot("MSF_DEFAULT_MACHINE_PATH=" + _machines, "MSF_DEFAULT_MACHINE_DRIVER_PATH=" + _drivers, "MSF_DEFAULT_SETUP_PATH=" + setup);

            // Tool inventory and material name files that exist; the machine file does not, so
            // the page drops it and saving writes that record empty.
            File.WriteAllText(Path.Combine(WorkDir, "tools.inv"), "");
            File.WriteAllText(Path.Combine(WorkDir, "steel.mat"), "");
            _setupFile = Path.Combine(setup, "DEFNEW.FLS");
            // Three records are written; the later assertions expect the first and third to be
            // kept and the second to be blanked.
            File.WriteAllBytes(_setupFile, Records(Path.Combine(WorkDir, "tools.inv"), Path.Combine(WorkDir, "gone.mac"), Path.Combine(WorkDir, "steel.mat")));
        }

        /// <summary>
        /// Builds the setup file layout by giving each path its own 260-byte slot at offset 260*i,
        /// encoded with Encoding.Default. The new array starts all zero, so every slot is
        /// zero-padded. For two paths the result is 520 bytes, with the second path starting at
        /// byte 260.
        /// </summary>
        private static byte[] Records(params string[] paths)
        {
            var bytes = new byte[260 * paths.Length];
            for (int i = 0; i < paths.Length; i++)
                System.Text.Encoding.Default.GetBytes(paths[i]).CopyTo(bytes, 260 * i);
            return bytes;
        }

        /// <summary>
        /// Builds the zip with an explicit Machines/M1/ directory entry and five files whose
        /// content is their own entry name, so a copied file can be matched to its source by
        /// reading it.
        /// </summary>
        private static byte[] Packup()
        {
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    zip.CreateEntry("Machines/M1/");
                    foreach (string name in new[] { "Machines/M1/press.mac", "Drivers/press.drv", "Documents/guide.pdf", "readme.txt", "Other/x.txt" })
                    {
                        using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                            writer.Write(name);
                    }
                }
                // ToArray runs only after the archive is disposed, because ZipArchive writes its
                // central directory on dispose; reading the stream earlier would give an
                // incomplete zip.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Clicks the wizard's apply button on each page as soon as the page enables it, until the
        /// wizard closes.
        /// </summary>
        private static void RunThrough(SuppWizard wizard)
        {
            wizard.Show();
            var apply = Field<Button>(wizard, "applyButton");
            // The 20-second deadline keeps a stuck page from hanging the run; if it passes, the
            // final assert fails instead.
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (wizard.Visible && DateTime.Now < deadline)
            {
                // DoEvents lets pending UI messages run, so the page state can change between
                // checks of the button.
                Application.DoEvents();
                if (apply.Enabled)
                    apply.PerformClick();
            }
            Assert.False(wizard.Visible);
        }

        /// <summary>
        /// Each copied file must hold its own entry name. The directory check, which ignores Logs,
        /// shows that nothing else such as Other or Documents was created directly in WorkDir. The
        /// last check expects the missing machine path blanked and the other two records kept.
        /// </summary>
        private void AssertCopiedAndSaved()
        {
            Assert.Equal("Machines/M1/press.mac", File.ReadAllText(Path.Combine(_machines, "M1", "press.mac")));
            Assert.Equal("Drivers/press.drv", File.ReadAllText(Path.Combine(_drivers, "press.drv")));
            Assert.Equal("Documents/guide.pdf", File.ReadAllText(Path.Combine(_root, "Manual", "guide.pdf")));
            Assert.Equal(new[] { "Setup", "Machines", "Drivers" }.OrderBy(n => n), Directory.GetDirectories(WorkDir).Select(Path.GetFileName).Where(n => n != "Logs").OrderBy(n => n));
            Assert.Equal(Records(Path.Combine(WorkDir, "tools.inv"), "", Path.Combine(WorkDir, "steel.mat")), File.ReadAllBytes(_setupFile));
        }

        [Fact]
        public void ImportCopiesThePackupFilesAndSavesTheDefaults()
        {
            string packup = Path.Combine(WorkDir, "DRIMAC.zip");
            File.WriteAllBytes(packup, Packup());

            RunThrough(new SuppWizard { Mode = SuppWizardMode.ImportPackup, PackupPath = packup });

            AssertCopiedAndSaved();
        }

        [Fact]
        public void DownloadForCurrentLicenseFetchesTheCustomersPackupThenCopiesIt()
        {
            // Binding to port 0 lets the OS choose a free port; the listener is stopped right away
            // so HttpListener can take that port for its prefix.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            // The download URL format is overridden so the wizard calls the local server, with
            // {customer_id} filled in.
            SetAppSetting("downloadByCustomerIdFormat", prefix + "{customer_id}.zip");
            var requested = new List<string>();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(prefix);
                server.Start();
                // Only one request is accepted, so a second download would get no answer; the
                // callback records the request path and replies with the packup bytes.
                server.BeginGetContext(result =>
                {
                    HttpListenerContext context = server.EndGetContext(result);
                    requested.Add(context.Request.Url.AbsolutePath);
                    byte[] body = Packup();
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }, null);

                RunThrough(new SuppWizard { Mode = SuppWizardMode.DownloadForCurrentLicense, CustomerId = "C42" });
            }

            // C42 substituted into {customer_id} gives the path /C42.zip.
            Assert.Equal(new[] { "/C42.zip" }, requested);
            AssertCopiedAndSaved();
        }

        [Fact]
        public void DefaultsInAFolderWithANonAsciiNameAreReadAndSavedAgain()
        {
            // The folder name contains ü, a non-ASCII character, so the path must be read back
            // exactly and written out byte for byte as Records encodes it.
            string tools = Path.Combine(WorkDir, "Werkzeuge-ü", "tools.inv");
            Directory.CreateDirectory(Path.GetDirectoryName(tools));
            File.WriteAllText(tools, "");
            File.WriteAllBytes(_setupFile, Records(tools, "", ""));

            // The page is built on its own, without the wizard, and OnApply is called directly to
            // save.
            using (var page = new SetDefaultPage(new SuppWizardHelper()))
            {
                Assert.Equal(tools, Field<TextBox>(page, "textBoxToolInv").Text);
                page.OnApply();
            }

            Assert.Equal(Records(tools, "", ""), File.ReadAllBytes(_setupFile));
        }

        [Fact]
        public void FailedDownloadIsReportedAndTheWizardCannotGoOn()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            // Nothing listens on the port once it is stopped, so the connection is refused.
            SetAppSetting("downloadByCustomerIdFormat", $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/{{customer_id}}.zip");
            port.Stop();
            var wizard = new SuppWizard { Mode = SuppWizardMode.DownloadForCurrentLicense, CustomerId = "C42" };

            wizard.Show();
            // The progress label belongs to the first page, which is the first control in
            // wizardPanel.
            var label = Field<Label>(Field<Panel>(wizard, "wizardPanel").Controls[0], "progressLabel");
            var apply = Field<Button>(wizard, "applyButton");
            DateTime deadline = DateTime.Now.AddSeconds(10);
            // The loop ends when the button enables, the label reports failure, or ten seconds
            // pass; the asserts then require the failure text and a still-disabled button.
            while (!apply.Enabled && !label.Text.StartsWith("Download failed: ") && DateTime.Now < deadline)
                Application.DoEvents();

            Assert.StartsWith("Download failed: ", label.Text);
            Assert.False(apply.Enabled);
        }

        [Fact]
        public void UnreadablePackupIsReportedAndTheWizardCannotGoOn()
        {
            string packup = Path.Combine(WorkDir, "DRIMAC.zip");
            // The file contains plain text, not a zip archive, and the first page is expected to
            // report it as soon as the wizard shows.
            File.WriteAllText(packup, "not a zip");
            var wizard = new SuppWizard { Mode = SuppWizardMode.ImportPackup, PackupPath = packup };

            wizard.Show();
            Application.DoEvents();

            var page = (CopyListPage)Field<Panel>(wizard, "wizardPanel").Controls[0];
            Assert.StartsWith("Cannot read the packup: ", Field<Label>(page, "labelCopy").Text);
            Assert.False(Field<Button>(wizard, "applyButton").Enabled);
        }
    }
}
