/*
 * Fills a read-only license panel when the control loads. It validates the feature through
 * LicenseAgentLibrary, takes the key ID and customer number from the result, and searches the
 * returned license lists for the license whose Hasp.Id matches. Each matching field is copied into
 * its value label, and the label is enabled. The key ID is then mapped to an entitlement ID
 * through KeyIDTable, and the version label is filled from the file version of cadcam_res.dll
 * under the installation root. Labels that are not reached keep the designer's "Retrieving..."
 * text and stay disabled, and the Copy Info link copies whatever the labels currently show.
 */
using LicenseLibraryProject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SentinelLDK;
using System.IO;
using System.Diagnostics;

namespace LicenseManager.Tabs
{
    public partial class InfoTab : UserControl
    {
        public InfoTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter discards every assigned value, so the designer or a host cannot change this
        /// caption.
        /// </summary>
        public override string Text
        {
            get { return "License Info"; }
            set { }
        }

        private void InfoTab_Load(object sender, EventArgs e)
        {
            // First retrieve the HASP key in the dongle and use it to retrieve the license info
            var result = LicenseAgentLibrary.Validate(Context.FeatureID, Context.NetworkLicenseHost);
            // On failure the license and entitlement steps are skipped entirely, and only the
            // version lookup further down still runs.
            if (result.Success)
            {
                var keyID = ((Dictionary<string, object>)result.Output)["KeyId"].ToString();
                // Trim removes padding around the stored number, e.g. " 42 " becomes "42".
                var customerNumber = ((Dictionary<string, object>)result.Output)["Memory"].ToString()?.Trim();

                // Get license dictionary using the key ID
                if (keyID != null)
                {
                    result = LicenseAgentLibrary.GetLicenseInfoFromLDK(Context.NetworkLicenseHost);
                    if (result.Success)
                    {
                        LicenseData targetLicense = null;
                        // Each dictionary value is a List<LicenseData>. The inner break exits only
                        // the for loop, so the check after it is what stops the outer loop at the
                        // first match.
                        foreach (var value in ((Dictionary<string, object>)result.Output).Values)
                        {
                            var list = (List<LicenseData>)value;
                            for (var i = 0; i < list.Count; i++)
                            {
                                var license = list[i];
                                // The null-conditional skips null list entries, since a null
                                // result never equals keyID.
                                if (license?.Hasp.Id == keyID)
                                {
                                    targetLicense = license;
                                    break;
                                }
                            }
                            if (targetLicense != null)
                                break;
                        }

                        // Fill the license information
                        if (targetLicense != null)
                        {
                            // "N/A" is only a placeholder here, because the entitlement lookup
                            // below overwrites this label either way.
                            productKeyValue.Text = "N/A";
                            productKeyValue.Enabled = true;
                            // ProductionDate is stored as Unix epoch time and is converted before
                            // display.
                            activatedValue.Text = Utility.ConvertUnixEpochTime(targetLicense.Hasp.ProductionDate).ToString();
                            activatedValue.Enabled = true;
                            productValue.Text = targetLicense.Hasp.ProductName;
                            productValue.Enabled = true;
                            // The version lookup at the end replaces this text when it succeeds.
                            versionValue.Text = "N/A";
                            versionValue.Enabled = true;
                            keyIDValue.Text = keyID;
                            keyIDValue.Enabled = true;
                            typeValue.Text = targetLicense.License.GetLicenseType().ToString();
                            typeValue.Enabled = true;
                            // An expiry date is shown only for Expiration licenses.
                            expiresValue.Text = targetLicense.License.GetLicenseType() == LicenseProperties.LicenseTypes.Expiration
                                ? Utility.ConvertUnixEpochTime(targetLicense.License.ExpirationDate).ToString()
                                : "N/A";
                            expiresValue.Enabled = true;
                            statusValue.Text = "OK";
                            statusValue.Enabled = true;
                            // A missing memory value becomes "0". The round trip through int drops
                            // leading zeros, e.g. "0042" becomes "42".
                            customerNumberValue.Text = Convert.ToInt32(customerNumber ?? "0").ToString();
                            customerNumberValue.Enabled = true;
                        }
                    }
                }

                // Get entitlement ID
                var entitlementID = string.Empty;
                var keyIDTable = new KeyIDTable();
                var keyIDList = keyIDTable.KeyIDSetList;
                // The first set with a non-empty KeyID equal to keyID wins. This runs even when no
                // matching license was found above.
                foreach (var keyIDSet in keyIDList)
                {
                    if (string.IsNullOrEmpty(keyIDSet.KeyID) == false && keyIDSet.KeyID.Equals(keyID))
                    {
                        entitlementID = keyIDSet.EID;
                        break;
                    }
                }
                if (string.IsNullOrEmpty(entitlementID) == false)
                {
                    productKeyValue.Text = entitlementID;
                    productKeyValue.Enabled = true;
                }
                else
                {
                    productKeyValue.Text = "Can't get the Entitlement ID";
                    productKeyValue.Enabled = false;
                }
            }

            // Retrieve the AP100US version with cadcam_res.dll
            try
            {
                var root = string.Empty;
                // If no root is found, the version label keeps "N/A" when a license was shown, or
                // "Retrieving..." otherwise.
                if (Utility.TryGetRootOfAP100US(out root))
                {
                    var cadcamResPath = Path.Combine(root, "cadcam_res.dll");
                    var fileInfo = FileVersionInfo.GetVersionInfo(cadcamResPath);
                    versionValue.Text = fileInfo.FileVersion.Replace(',', '.');
                    versionValue.Enabled = true;
                }
            }
            catch (System.Exception)
            {
                // A missing file makes GetVersionInfo throw, and a null FileVersion fails at
                // Replace; both cases end up here.
                versionValue.Text = "Can't get the version of AP100US";
                versionValue.Enabled = false;
            }
        }

        private void copyInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label texts are read at click time, so placeholders such as "Retrieving..." are
            // copied as they stand.
            var lines = new string[]
            {
                $"Product Key: {productKeyValue.Text}",
                $"Activated: {activatedValue.Text}",
                $"Product: {productValue.Text}",
                $"Version: {versionValue.Text}",
                $"Key ID: {keyIDValue.Text}",
                $"Type: {typeValue.Text}",
                $"Expires: {expiresValue.Text}",
                $"Status: {statusValue.Text}",
                $"Customer Number: {customerNumberValue.Text}"
            };
            // The lines are joined with a bare "\n" separator.
            Clipboard.SetText(string.Join("\n", lines));
            MessageBox.Show("Copied to clipboard.", Context.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
