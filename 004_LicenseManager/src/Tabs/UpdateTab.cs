/*
 * A tab that sends a trimmed product key or entitlement ID, with the key ID paired to it in
 * KeyIDTable, to LicenseAgentLibrary to fetch licence updates from EMS, and reports the outcome in
 * a message box.
 */
namespace LicenseManager.Tabs
{
    using System;
    using System.Windows.Forms;

    using LicenseLibraryProject;
    using SentinelLDK;

    public partial class UpdateTab : UserControl
    {
        public UpdateTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading Text always gives "Update": assignments still reach the base setter, but this
        /// getter ignores what they store.
        /// </summary>
        public override string Text
        {
            get { return "Update"; }
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            string productKey = productKeyTextBox.Text;
            // Because of the trim, a key of only spaces counts as empty and is refused below.
            productKey = productKey.Trim();
            if (string.IsNullOrEmpty(productKey))
            {
                MessageBox.Show("Please input the product key.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                return;
            }

            // The key to update is the one license.xml pairs with the entered ID at activation; with
            // no pair the key ID stays empty and the library picks the key.
            string keyID = string.Empty;
            // Only the first row whose EID equals the trimmed key, compared case-sensitively,
            // gives the key ID.
            foreach (KeyIDSet keyIDSet in new KeyIDTable().KeyIDSetList)
            {
                if (keyIDSet.EID == productKey)
                {
                    keyID = keyIDSet.KeyID;
                    break;
                }
            }

            var updateResult = LicenseAgentLibrary.RetrieveLicenseUpdatesFromEMS(productKey, keyID);
            if (updateResult.Success == true)
            {
                MessageBox.Show("Update OK.", Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Update Failed: " + updateResult.Error, Context.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }
        }
    }
}
