/*
 * Runs a three-step offline licensing workflow through three button handlers that the designer
 * wires up. Step 1 asks LicenseAgentLibrary for a fingerprint and writes its "MacID" output to an
 * XML file the user picks. Step 2 reads such a file, activates a trimmed product key against its
 * contents and saves the returned "V2C" text. Step 3 passes a chosen file to UpdateLicense. The
 * handlers share no fields; the only link between steps is the files the user saves and then
 * browses to.
 */
using LicenseAgent;
using LicenseLibraryProject;
using SentinelLDK;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LicenseManager.Tabs
{
    public partial class OfflineActivationTab : UserControl
    {
        public OfflineActivationTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the getter is overridden, so the caption always reads "Offline Activation",
        /// whatever the inherited setter stores.
        /// </summary>
        public override string Text
        {
            get { return "Offline Activation"; }
        }

        private void OfflineActivationTab_Load(object sender, EventArgs e)
        {

        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // The fingerprint is fetched before the dialog opens, so it is computed even when the
            // user cancels.
            OperationResult opResult = LicenseAgentLibrary.GetFingerPrint();

            string fileName = string.Empty;
            var fileDialog = new SaveFileDialog();
            fileDialog.Title = " Save MacID File:";
            fileDialog.Filter = "XML Files (*.xml)|*.xml";
            // Cancelling leaves fileName empty, and the check below uses that to skip the write.
            if (fileDialog.ShowDialog() == DialogResult.OK)
                fileName = fileDialog.FileName;

            object macId = "";
            // The file is written only when the fingerprint call succeeded and a path was chosen;
            // in any other case nothing happens and no message is shown.
            if (opResult.Success == true && !string.IsNullOrEmpty(fileName))
            {
                // The file receives the string form of the "MacID" output and nothing else.
                opResult.Output.TryGetValue("MacID", out macId);
                System.IO.File.WriteAllText(fileName, macId.ToString());
            }
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            string fileName = string.Empty;
            var fileDialog = new OpenFileDialog
            {
                InitialDirectory = Environment.CurrentDirectory,
                FileName = "*.xml",
                Filter = "V2C Files (*.xml)|*.xml|All files (*.*)|*.*",
            };

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is passed as-is; a message appears only on success, so a failed
                // update shows nothing.
                OperationResult result = LicenseAgentLibrary.UpdateLicense(fileDialog.FileName);
                if (result.Success == true)
                {
                    MessageBox.Show("Deploy the license on this machine. Please enjoy.");
                }
            }
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            string productKey = productKeyTextBox.Text;
            // Trimming turns "  ABC " into "ABC", and an input of only spaces becomes empty and is
            // rejected below.
            productKey = productKey.Trim();
            if (string.IsNullOrEmpty(productKey))
            {
                MessageBox.Show("Please input the product key.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                return;
            }

            var fileDialog = new OpenFileDialog
            {
                InitialDirectory = Environment.CurrentDirectory,
                FileName = "*.xml",
                Filter = "Mac ID Files (*.xml)|*.xml|All files (*.*)|*.*",
            };

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // The whole file is read as text and sent unchanged as the fingerprint contents
                // for every activation attempt below.
                var contents = System.IO.File.ReadAllText(fileDialog.FileName);


                // The first attempt treats the typed text as a single product key.
                var activationResult = LicenseAgentLibrary.ActivateLicenseByProductKeyOFFline(productKey, contents);
                if (activationResult.Success == true)
                {
                    MessageBox.Show("Activation OK.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    //save v2c
                    object v2c = "";
                    activationResult.Output.TryGetValue("V2C", out v2c);
                    string fileName = string.Empty;
                    var saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = " Save v2c File:";
                    saveFileDialog.Filter = "XML Files (*.xml)|*.xml";
                    // The save dialog opens after the success message; cancelling it discards the
                    // returned text.
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        fileName = saveFileDialog.FileName;
                    if (!string.IsNullOrEmpty(fileName))
                        System.IO.File.WriteAllText(fileName, v2c.ToString());
                }
                else
                {
                    //if it is an entitlement ID, we supported to try all the activation keys in it if it has any.
                    OperationResult opResult = LicenseAgentLibrary.GetProductKeysWithEntitlementID(productKey);
                    // If the input resolves as an entitlement ID, each key it lists is tried in
                    // order against the same file contents.
                    if (opResult.Success == true)
                    {
                        object pks = "";
                        opResult.Output.TryGetValue("pks", out pks);
                        // The cast expects the "pks" output to be a List<string>.
                        List<string> productKeys = (List<string>)pks;
                        string keyToTry = string.Empty;
                        for (int i = 0; i < productKeys.Count; i++)
                        {
                            keyToTry = productKeys[i];
                            var keyActivationResult = LicenseAgentLibrary.ActivateLicenseByProductKeyOFFline(keyToTry, contents);
                            if (keyActivationResult.Success == true)
                            {
                                MessageBox.Show("Activation OK.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                                //save v2c
                                object v2c = "";
                                keyActivationResult.Output.TryGetValue("V2C", out v2c);
                                string fileName = string.Empty;
                                var saveFileDialog = new SaveFileDialog();
                                saveFileDialog.Title = " Save v2c File:";
                                // The suggested file name is the typed input followed by ".v2c".
                                saveFileDialog.FileName = productKey + ".v2c";
                                saveFileDialog.Filter = "XML Files (*.xml)|*.xml";
                                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                                    fileName = saveFileDialog.FileName;
                                if (!string.IsNullOrEmpty(fileName))
                                    System.IO.File.WriteAllText(fileName, v2c.ToString());
                                // Stops after the first key that activates; if none do, the loop
                                // ends and no message is shown.
                                break;
                            }
                        }

                    }
                    else
                    {
                        // This message shows the error from the first activation attempt, not from
                        // the entitlement lookup.
                        MessageBox.Show("Activation Failed: " + activationResult.Error, Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                }
            }
        }
    }
}
