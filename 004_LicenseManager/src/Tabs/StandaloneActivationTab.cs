/*
 * Activates a license from a typed product key or entitlement ID and records the resulting key ID.
 * The text is first tried as a product key and then as an entitlement. On either success, the
 * "KeyId" output is paired with the typed text in a KeyIDSet, added to a new KeyIDTable and saved.
 * An error is shown only when both attempts fail, and it reports the second attempt's error.
 */
namespace LicenseManager.Tabs
{
    using System;
    using System.Windows.Forms;

    using LicenseAgent;
    using LicenseLibraryProject;
    using SentinelLDK;

    public partial class StandaloneActivationTab : UserControl
    {
        public StandaloneActivationTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the getter is overridden, so the caption always reads "Standalone".
        /// </summary>
        public override string Text
        {
            get { return "Standalone"; }
        }

        private void StandaloneActivationTab_Load(object sender, EventArgs e)
        {

        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            string productKey = productKeyTextBox.Text;
            productKey = productKey.Trim();
            if (string.IsNullOrEmpty(productKey))
            {
                MessageBox.Show("Please input the product key.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                return;
            }

            // A failure here is not shown; the same text is then retried as an entitlement.
            var activationResult = LicenseAgentLibrary.ActivateLicenseByProductKey(productKey);
            if (activationResult.Success == true)
            {
                MessageBox.Show("Activation OK.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                //saveKeyID
                string keyID = activationResult.Output["KeyId"].ToString();
                // The typed text, not a resolved key, is what gets stored beside the key ID.
                KeyIDSet keyIDSet = new KeyIDSet(keyID, productKey);
                KeyIDTable keytable = new KeyIDTable();
                keytable.AddKeyID(keyIDSet);
                // A fresh KeyIDTable is built for each activation before the save.
                keytable.SaveKeyIDTable();
            }
            else
            {
                //if it is an entitlement ID, we supported to try all the activation keys in it if it has any.
                activationResult = LicenseAgentLibrary.ActivateLicensesForEntitlement(productKey);
                // Success here is handled the same way as a direct key activation.
                if (activationResult.Success == true)
                {
                    MessageBox.Show("Activation OK.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    //saveKeyID
                    string keyID = activationResult.Output["KeyId"].ToString();
                    KeyIDSet keyIDSet = new KeyIDSet(keyID, productKey);
                    KeyIDTable keytable = new KeyIDTable();
                    keytable.AddKeyID(keyIDSet);
                    keytable.SaveKeyIDTable();
                }
                else
                {
                    MessageBox.Show("Activation Failed: " + activationResult.Error, Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                }
            }

        }
    }
}
