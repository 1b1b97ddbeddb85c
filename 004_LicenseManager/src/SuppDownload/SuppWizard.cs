/*
 * Hosts the support wizard: a fixed-size dialog that shows one page at a time in a panel. The page
 * list is chosen by Mode when the form loads. Every page shares one helper that carries the inputs
 * set through this form's properties. The apply button moves PageIndex forward; its setter applies
 * and removes the current page, shows the next one, and closes the form past the last page. The
 * apply button is disabled on each change until the shown page raises ProcessFinished.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LicenseManager.SuppDownload
{
    public partial class SuppWizard : Form
    {
        private readonly SuppWizardHelper _helper = new SuppWizardHelper();

        public SuppWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These forward to the shared helper and must be set before the form loads, since Load
        /// builds the page list from Mode. In DownloadForCurrentLicense mode, PackupPath is
        /// overwritten with a temp file.
        /// </summary>
        public SuppWizardMode Mode { get { return _helper.Mode;  } set { _helper.Mode = value; } }
        public string CustomerId { get { return _helper.CustomerId; } set { _helper.CustomerId = value; } }
        public string ProductKey { get { return _helper.ProductKey; } set { _helper.ProductKey = value; } }
        public string PackupPath { get { return _helper.PackupPath; } set { _helper.PackupPath = value; } }

        private List<UserControl> _pages = new List<UserControl>();
        private int _pageIndex = -1;

        public int PageIndex
        {
            get { return _pageIndex; }
            private set
            {
                // Disabled even when the index is unchanged; only a page's ProcessFinished enables
                // it again.
                this.applyButton.Enabled = false;
                if (_pageIndex == value)
                {
                    return;
                }

                if (this.wizardPanel.Controls.Count > 0)
                {
                    // Every control in the panel gets OnApply and its result is ignored, so a page
                    // cannot refuse to be left.
                    foreach (Control customUserControl in this.wizardPanel.Controls)
                    {
                        ISuppWizardPage customControl = customUserControl as ISuppWizardPage;
                        customControl?.OnApply();

                    }
                    this.wizardPanel.Controls.Clear();
                }

                if (value >= 0 && value < _pages.Count)
                {
                    _pageIndex = value;
                    ISuppWizardPage suppWizardPage = _pages[_pageIndex] as ISuppWizardPage;
                    if (suppWizardPage != null)
                    {
                        this.applyButton.Text = suppWizardPage.ApplyButtonText;
                        this.cancelButton.Visible = suppWizardPage.IsCancellable;
                    }

                    this.wizardPanel.Controls.Add(_pages[_pageIndex]);
                }
                else // Finish all pages
                {
                    // An index past the end, e.g. 4 with four pages, closes the form and leaves
                    // _pageIndex at the last page.
                    this.Close();
                }
            }
        }

        private void SuppWizard_Load(object sender, EventArgs e)
        {
            switch (this.Mode)
            {
                case SuppWizardMode.DownloadForCurrentLicense:
                    this.PackupPath = System.IO.Path.GetTempFileName();
                    _pages.Add(new DownloadPage(_helper));
                    _pages.Add(new CopyListPage(_helper));
                    _pages.Add(new SetDefaultPage(_helper));
                    _pages.Add(new FinishPage(_helper));
                    break;
                case SuppWizardMode.DownloadForProductKey:
                    _pages.Add(new DownloadPage(_helper));
                    _pages.Add(new FinishPage(_helper));
                    break;
                case SuppWizardMode.ImportPackup:
                    _pages.Add(new CopyListPage(_helper));
                    _pages.Add(new SetDefaultPage(_helper));
                    _pages.Add(new FinishPage(_helper));
                    break;
                case SuppWizardMode.Uninitialized:
                    throw new Exception("Initialization Conflict.");
            }

            // Handlers are attached before the first page is shown, so a page that raises
            // ProcessFinished as it loads is not missed.
            foreach (var page in _pages)
            {
                ISuppWizardPage process = page as ISuppWizardPage;
                if (process != null)
                {
                    process.ProcessFinished += (object s, System.EventArgs d) => { 
                        this.applyButton.Enabled = true;
                    };
                }
            }

            this.PageIndex = 0;
        }

        /// <summary>
        /// Disposes every page, shown or not; pages taken out of the panel would not be disposed
        /// with it.
        /// </summary>
        private void SuppWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (UserControl customControl in _pages)
            {
                customControl.Dispose();
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            this.PageIndex++;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // OnCancel goes only to the current page; for example, it stops a running download
            // before the form closes.
            if (_pageIndex >= 0 && _pageIndex < _pages.Count)
            {
                ISuppWizardPage suppWizardPage = _pages[_pageIndex] as ISuppWizardPage;
                if (suppWizardPage != null)
                {
                    suppWizardPage.OnCancel();
                }
            }

            this.Close();
        }
    }
}
