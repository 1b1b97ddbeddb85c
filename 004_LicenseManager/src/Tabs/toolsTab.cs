/*
 * Offers two maintenance links. One opens the diagnostics dialog modally; the other restarts the
 * HASPLMS service through LicenseHelper and reports whether that worked.
 */
namespace LicenseManager.Tabs
{
    using System.Windows.Forms;

    using LicenseLibraryProject;

    public partial class toolsTab : UserControl
    {
        public toolsTab()
        {
            InitializeComponent();
        }

        public override string Text
        {
            get { return "Tools"; }
        }

        private void linkLabelRun_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using DiagnosticsDlg dlg = new DiagnosticsDlg();
            // The using declaration disposes the dialog when the handler returns, after ShowDialog
            // has closed it.
            dlg.ShowDialog();
        }

        private void linkLabelRestart_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only a true/false result comes back, so the failure message cannot give a reason.
            if (LicenseHelper.RestartHASPLMS())
            {
                MessageBox.Show("License Service (HASPLMS) restarted successfully.");
            }
            else
            {
                MessageBox.Show("Failed to start License Service (HASPLMS).  Please try restarting it with Task Manager.");
            }
        }
    }
}
