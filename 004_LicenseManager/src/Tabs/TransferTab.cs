/*
 * Runs three independent button handlers whose only link is the files the user carries between the
 * two PCs. Step 1 asks LicenseAgentLibrary for this PC's recipient file and saves its
 * "RecipientFile" output as XML; step 2 takes the rehostable keys from the network licence data
 * and opens TransferDlg in Rehost mode; step 3 passes a chosen h2h file to UpdateLicense and
 * reports the outcome.
 */
using LicenseAgent;
using LicenseLibraryProject;
using LicenseManager.RehostDlg;
using SentinelLDK;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LicenseManager.Tabs
{
    /// <summary>
    /// Moves a licence to another PC: the destination saves its recipient file (step 1), the
    /// source turns it into an h2h file (step 2), and the destination applies that file (step 3).
    /// </summary>
    public partial class TransferTab : UserControl
    {
        public TransferTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whatever is assigned, Text reads back "Transfer".
        /// </summary>
        public override string Text
        {
            get { return "Transfer"; }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // The recipient file is fetched before the dialog opens, so a failure is reported
            // without asking for a path.
            OperationResult opResult = LicenseAgentLibrary.GetRecipientFile();
            if (opResult.Success == false)
            {
                MessageBox.Show("Cannot get the recipient file of this PC.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                return;
            }

            var fileDialog = new SaveFileDialog
            {
                Title = " Save Recipient File:",
                Filter = "XML Files (*.xml)|*.xml",
                FileName = "recipient.xml"
            };
            // Cancelling writes nothing; an existing file at the chosen path is overwritten.
            if (fileDialog.ShowDialog() == DialogResult.OK)
                System.IO.File.WriteAllText(fileDialog.FileName, opResult.Output["RecipientFile"].ToString());
        }

        private void transferButton_Click(object sender, EventArgs e)
        {
            OperationResult result = LicenseAgentLibrary.GetNetworkLicenseData();
            if (result.Success)
            {
                // The cast expects the "RehostableKeys" output to hold a List<SimpleKeys>.
                List<SimpleKeys> rehostableKeys = (List<SimpleKeys>)result.Output["RehostableKeys"];
                if (rehostableKeys.Count > 0)
                {
                    TransferDlg transferDlg = new TransferDlg(TransferDlg.TransferTypes.Rehost, rehostableKeys);
                    transferDlg.ShowDialog();
                }
                else
                {
                    // An empty key list and a failed query show the same message.
                    MessageBox.Show("No keys can be transferred.");
                }
            }
            else
            {
                MessageBox.Show("No keys can be transferred.");
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Starts in the current working directory with XML files listed by default and an
            // all-files choice.
            var fileDialog = new OpenFileDialog
            {
                InitialDirectory = Environment.CurrentDirectory,
                FileName = "*.xml",
                Filter = "H2H Files (*.xml)|*.xml|All files (*.*)|*.*",
            };

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                OperationResult result = LicenseAgentLibrary.UpdateLicense(fileDialog.FileName);
                if (result.Success == true)
                {
                    MessageBox.Show("The license is transferred to this machine. Please enjoy.");
                }
                else
                {
                    // The library's own error text follows the prefix.
                    MessageBox.Show("Transfer Failed: " + result.Error, Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                }
            }
        }
    }
}
