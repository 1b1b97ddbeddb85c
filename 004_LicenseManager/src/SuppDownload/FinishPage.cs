/*
 * Last wizard page: it shows a done message and hides Cancel. It raises ProcessFinished as it
 * loads, so the Finish button is enabled at once, and applying it only returns true.
 */
using System;
using System.Windows.Forms;

namespace LicenseManager.SuppDownload
{
    public partial class FinishPage : UserControl, ISuppWizardPage
    {
        public event EventHandler ProcessFinished;

        private readonly SuppWizardHelper _helper;

        public FinishPage(SuppWizardHelper helper)
        {
            InitializeComponent();
            _helper = helper;
        }

        public string ApplyButtonText { get { return "Finish"; } }

        public bool IsCancellable { get { return false; } }

        public bool OnApply()
        {
            return true;
        }

        public void OnCancel()
        {
        }

        private void FinishPage_Load(object sender, EventArgs e)
        {
            this.ProcessFinished?.Invoke(this, EventArgs.Empty);
        }
        
    }
}
