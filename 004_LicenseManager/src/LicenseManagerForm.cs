/*
 * Main window. It builds one tab page per control chosen by Context.AppMode and shows a live
 * license status line above the tabs. The constructor reads Context.AppTitle and AppMode, so
 * Context must be initialized and the mode settled before the form is created. After load,
 * statusTimer validates the license for Context.FeatureID every 3 seconds, locally or against the
 * configured network host. It then writes the key ID and license term, or the error, into
 * statusLabel.
 */
namespace LicenseManager
{
    using LicenseManager.Tabs;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class LicenseManagerForm : Form
    {
        private List<Control> _tabs;

        public LicenseManagerForm()
        {
            InitializeComponent();

            Text = Context.AppTitle;

            _tabs = CreateTabs();
            foreach (var tab in _tabs)
            {
                // Each control fills its page, and the page title is taken from the control's own
                // Text, so a control that leaves Text empty gets a blank tab.
                tab.Dock = DockStyle.Fill;
                tab.Margin = new Padding(0);
                tab.Padding = new Padding(3);
                var page = new TabPage();
                page.Text = tab.Text;
                page.Controls.Add(tab);

                mainTabControl.TabPages.Add(page);
            };
        }

        private List<Control> CreateTabs()
        {
            // OFFLINE, TRANSFER, TOOLS, INFO and SDDJAPI each show a single tab; AP100US and any
            // other value get all nine.
            if (Context.AppMode == AppMode.SDDJAPI)
                return new List<Control>()
                {
                    new StandaloneActivationTab(),
                };
            else if (Context.AppMode == AppMode.OFFLINE)
                return new List<Control>()
                {
                    new OfflineActivationTab(),
                };
            else if (Context.AppMode == AppMode.TRANSFER)
                return new List<Control>()
                {
                    new TransferTab(),
                };
            else if (Context.AppMode == AppMode.TOOLS)
                return new List<Control>()
                {
                    new toolsTab(),
                };
            else if (Context.AppMode == AppMode.INFO)
                return new List<Control>()
                {
                    new InfoTab(),
                };
            else
                return new List<Control>()
                {
                        new StandaloneActivationTab(),
                        new UpdateTab(),
                        new NetworkClientTab(),
                        new OfflineActivationTab(),
                        new TransferTab(),
                        new InfoTab(),
                        new toolsTab(),
                        new LicenseManagerInfo(),
                        new FilesDownload(),
                };
        }

        private void LicenseManagerForm_Load(object sender, EventArgs e)
        {
            statusTimer.Start();
        }

        /// <summary>
        /// Timer for the status label to fulfull "Real Time Monitoring" requirement.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Timer event args.</param>
        private void statusTimer_Tick(object sender, EventArgs e)
        {
            var result = new LicenseAgent.OperationResult();
            if (!Context.UseNetworkLicense)
            {
                // An empty host requests a local check; with network licensing on, the configured
                // host is passed instead.
                result = LicenseLibraryProject.LicenseAgentLibrary.Validate(Context.FeatureID, "");
            }
            else
                result = LicenseLibraryProject.LicenseAgentLibrary.Validate(Context.FeatureID, Context.NetworkLicenseHost);

            if (result.Success)
            {
                //Check if it is perpetual or term.
                string message = $"The license key ID is {((Dictionary<string, object>)result.Output)["KeyId"]}.";
                var type = SentinelLDK.LicenseProperties.LicenseTypes.Perpetual;

                // Parsing ignores case; if LicenseType names no known type, the message keeps only
                // the key ID sentence.
                if (Enum.TryParse(((Dictionary<string, object>)result.Output)["LicenseType"].ToString(), true, out type))
                {
                    switch (type)
                    {
                        case SentinelLDK.LicenseProperties.LicenseTypes.Perpetual:
                            message += " It is perpetual, please enjoy.";
                            break;
                        case SentinelLDK.LicenseProperties.LicenseTypes.Expiration:
                            // ExpirationDate is read as Unix seconds and shown in local time, so a
                            // value of 86400 shows as one day after the epoch.
                            message += $" Expiration date is {Utility.ConvertUnixEpochTime(int.Parse(((Dictionary<string, object>)result.Output)["ExpirationDate"].ToString())).ToString()}";
                            break;
                        case SentinelLDK.LicenseProperties.LicenseTypes.Timed:
                            //The trial license SDDJAPI100 doesn't have trial type.
                            break;
                    }
                }

                statusLabel.Text = message;
            }
            else
            {
                statusLabel.Text = "No valid license detected: " + result.Error;
            }
        }
    }
}
