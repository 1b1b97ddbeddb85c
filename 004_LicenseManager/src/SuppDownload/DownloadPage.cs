/*
 * Downloads the package file for the wizard. About a second after the page loads, a one-shot timer
 * starts a BackgroundWorker. The worker streams the HTTP response from the helper's download URL
 * into the file at PackupPath. Each chunk adds to a byte count that the UI thread shows in the
 * progress label. On success the page raises ProcessFinished so the wizard can go on. A cancel
 * goes through the shared CancellationTokenSource, which the worker checks between chunks.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Windows.Forms;

namespace LicenseManager.SuppDownload
{
    public partial class DownloadPage : UserControl, ISuppWizardPage
    {

        public event EventHandler ProcessFinished;

        private readonly SuppWizardHelper _helper;
        /// <summary>
        /// Written on the worker thread for each chunk and read on the UI thread by the progress
        /// handler; it only grows.
        /// </summary>
        private double _totalBytesReceived = 0;
        private readonly System.Threading.CancellationTokenSource _cancelTokenSource;

        public DownloadPage(SuppWizardHelper helper)
        {
            InitializeComponent();
            _helper = helper;
            _cancelTokenSource = new System.Threading.CancellationTokenSource();
        }

        public string ApplyButtonText { get { return "Next >"; } }

        public bool IsCancellable { get { return true; } }

        public bool OnApply()
        {
            return true;
        }

        /// <summary>
        /// Does nothing before the worker has started, for example during the one-second wait
        /// before the first timer tick.
        /// </summary>
        public void OnCancel()
        {
            if (backgroundWorker.IsBusy)
            {
                _cancelTokenSource.Cancel();
            }
        }

        private void DownloadPage_Load(object sender, System.EventArgs e)
        {
            timer.Interval = 1000;
            timer.Start();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            using (var httpClient = new HttpClient())
            {
                // ResponseHeadersRead lets the body be read as a stream in chunks instead of being
                // buffered whole. A non-success status throws from EnsureSuccessStatusCode. A
                // cancel while waiting for the headers throws through Result. Either one reaches
                // RunWorkerCompleted as e.Error.
                using (var inputStream = httpClient.GetAsync(_helper.GetDownloadUrl(), HttpCompletionOption.ResponseHeadersRead, _cancelTokenSource.Token)
                    .Result.EnsureSuccessStatusCode().Content.ReadAsStreamAsync().Result)
                {
                    // FileMode.Create replaces any file already at PackupPath, such as the empty
                    // temp file the wizard creates for it.
                    using (var outputStream = System.IO.File.Open(_helper.PackupPath, System.IO.FileMode.Create))
                    {
                        if (_cancelTokenSource.IsCancellationRequested)
                        {
                            _cancelTokenSource.Dispose();
                            e.Cancel = true;
                            return;
                        }

                        int bytesReceived = 0;
                        int bufferSize = 1024 * 80;
                        var buffer = new byte[bufferSize];
                        while ((bytesReceived = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outputStream.Write(buffer, 0, bytesReceived);
                            _totalBytesReceived += bytesReceived;
                            // The percentage is ignored; the progress handler reads the shared
                            // byte count instead.
                            worker.ReportProgress(0);

                            // A cancel stops the copy after the current chunk; the file at
                            // PackupPath is deleted once the worker has completed.
                            if (_cancelTokenSource.IsCancellationRequested)
                            {
                                _cancelTokenSource.Dispose();
                                e.Cancel = true;
                                return;
                            }
                        }

                        worker.ReportProgress(100);
                    }
                }
            }

        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Bytes are shown as thousands with three decimals, e.g. 163840 bytes gives "Data
            // received: 163.840 KB".
            this.progressLabel.Text = $"Data received: {_totalBytesReceived / 1000.0:F3} KB";
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _cancelTokenSource.Dispose();
            // BackgroundWorker raises RunWorkerCompleted whether DoWork finished, was cancelled
            // or threw. A cancelled download's partial file is deleted and a failed download is
            // reported here; either way the wizard's apply button stays disabled, so the wizard
            // cannot go on with a missing or partial package.
            if (e.Cancelled)
            {
                System.IO.File.Delete(_helper.PackupPath);
                return;
            }
            if (e.Error != null)
            {
                this.progressLabel.Text = "Download failed: " + e.Error.GetBaseException().Message;
                return;
            }
            this.ProcessFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops first so the worker is started only once; RunWorkerAsync throws if it is called
        /// while the worker is busy.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            timer.Stop();
            backgroundWorker.RunWorkerAsync();
        }

    }
}
