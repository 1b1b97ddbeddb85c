/*
 * Tab for network licensing: choosing whether to use a network license server and its IPv4 host,
 * then checking license seats out of that server or returning them. Settings pass through the
 * shared `Context`: Load copies `Context` into the controls, and Apply writes them back. Apply
 * also configures the admin library and mirrors the choice into `Parm\License.ini` under the
 * install root. Checkout and return each ask an agent library for the available keys, turn them
 * into `SimpleKeys`, and open a modal `TransferDlg` in the matching mode. `EstablishWithManager`
 * is called before each admin-library query.
 */
using LicenseIni = LicenseManager.LicenseIni;
using SimpleKeys = SentinelLDK.SimpleKeys;
using SentinelDetachableProduct = SentinelLDK.DetachableProduct;
using LicenseManager.RehostDlg;
using LicenseLibraryProject;
using LicenseAgent;
using SentinelLDK;

namespace LicenseManager.Tabs
{
    public class NetworkClientTab : UserControl
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.GroupBox paramGroupBox;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.CheckBox useNetworkCheckbox;
        private System.Windows.Forms.GroupBox checkoutGroupBox;
        private System.Windows.Forms.Label ipLabel;
        private LicenseManager.Controls.IPv4AddressTextBox iPv4AddressTextBox;
        private System.Windows.Forms.Label daysLabel;
        private System.Windows.Forms.NumericUpDown daysInput;
        private System.Windows.Forms.Label checkoutLabel;
        private System.Windows.Forms.Button checkoutButton;
        private System.Windows.Forms.Button returnButton;
        private System.ComponentModel.IContainer components = null;

        public NetworkClientTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caption is fixed; assigning `Text` has no effect.
        /// </summary>
        public override string Text { get => "Network Client"; 
                                      set { } }

        private void NetworkClientTab_Load(object sender, EventArgs e)
        {
            // Loads saved settings into the controls and reconnects to the stored host when
            // network licensing is on.
            useNetworkCheckbox.Checked = Context.UseNetworkLicense;
            this.iPv4AddressTextBox.Text = Context.NetworkLicenseHost;
            // `Context.CheckoutDays` must lie within `daysInput`'s range, minimum 1 and default
            // maximum 100, or NumericUpDown throws when `Value` is set.
            daysInput.Value = Context.CheckoutDays;
            string licenseScope = Context.NetworkLicenseHost;

            if (useNetworkCheckbox.Checked == true)
                LicenseAdminAgentLibrary.EstablishWithManager(licenseScope);
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // `Context` is updated before the library call, so the new settings are kept even if
            // `ConfigureAdmin` fails.
            Context.UseNetworkLicense = useNetworkCheckbox.Checked;
            Context.NetworkLicenseHost = iPv4AddressTextBox.Text;
            if (useNetworkCheckbox.Checked == true)
            {
                // Here the argument is an empty string, unlike Load and checkout, which pass the
                // host; `ConfigureAdmin` then receives the host.
                LicenseAdminAgentLibrary.EstablishWithManager("");
                OperationResult result = LicenseAdminAgentLibrary.ConfigureAdmin(Context.NetworkLicenseHost);
                if (result.Success)
                {
                    MessageBox.Show("Set the Network License successfully.");

                    //update license.ini
                    string installRoot = string.Empty;

                    // On success the ini records the host as scope with type "2"; type "1" with
                    // "localhost" is written for local use below. If no root is found, whatever
                    // the out value holds is shown.
                    if (Utility.TryGetRootOfAP100US(out installRoot))
                    {
                        string iniFilePath = Path.Combine(installRoot, "Parm\\License.ini");
                        LicenseIni license = new LicenseIni(iniFilePath);
                        license.WriteIniValue("Setting", "License Scope", Context.NetworkLicenseHost);
                        license.WriteIniValue("Setting", "License Type", "2");
                    }
                    else
                    {
                        MessageBox.Show(installRoot);
                    }
                }
                else
                {
                    object lmError;
                    // If the "LM Error" entry is absent, `lmError` stays null and a generic
                    // message is shown instead.
                    result.Output.TryGetValue("LM Error", out lmError);
                    if (lmError != null)
                    {
                        MessageBox.Show(lmError.ToString());
                    }
                    else
                        MessageBox.Show("error occured.");
                }
            }
            else
            {
                // Turning network licensing off calls no library method, and if the install root
                // lookup fails, nothing is written and no message appears.
                String installRoot = string.Empty;

                if (Utility.TryGetRootOfAP100US(out installRoot))
                {
                    string iniFilePath = Path.Combine(installRoot, "Parm\\License.ini");
                    LicenseIni license = new LicenseIni(iniFilePath);
                    license.WriteIniValue("Setting", "License Scope", "localhost");
                    license.WriteIniValue("Setting", "License Type", "1");
                }
            }
        }

        private void checkoutButton_Click(object sender, EventArgs e)
        {
            // The chosen days are saved only to `Context`; `TransferDlg` is not given them
            // directly.
            Context.CheckoutDays = (int)daysInput.Value;
            LicenseAdminAgentLibrary.EstablishWithManager(Context.NetworkLicenseHost);
            OperationResult result = LicenseAdminAgentLibrary.GetDetachableProducts();
            if (result.Success)
            {
                // The key must match this exact spelling; the cast assumes the entry is a
                // `List<DetachableProduct>`.
                List<SentinelDetachableProduct> detachableProducts = (List<SentinelDetachableProduct>)result.Output["DetachaleProducts"];
                if (detachableProducts.Count == 0)
                {
                    MessageBox.Show("There is no License available for check-out.");
                    return;
                }

                List<SimpleKeys> availableKeys = new List<SimpleKeys>();
                // Each product becomes a `SimpleKeys` of id and name, the same type the return
                // flow passes to `TransferDlg`.
                foreach (SentinelDetachableProduct product in detachableProducts)
                {
                    SimpleKeys simpleKey = new SimpleKeys(product.ProductId, product.ProductName);
                    availableKeys.Add(simpleKey);
                }
                TransferDlg transferDlg = new TransferDlg(TransferDlg.TransferTypes.Checkout, availableKeys);
                transferDlg.ShowDialog();
            }
            else
            {
                MessageBox.Show("There is no License available for check-out.");
            }
        }

        private void returnButton_Click(object sender, EventArgs e)
        {
            // Return queries `LicenseAgentLibrary` rather than the admin library and does not call
            // `EstablishWithManager` first.
            OperationResult result = LicenseAgentLibrary.GetNetworkLicenseData();
            if (result.Success)
            {
                List<SimpleKeys> attachedKeys = (List<SimpleKeys>)result.Output["AttachedKeys"];
                if (attachedKeys.Count > 0)
                {
                    TransferDlg transferDlg = new TransferDlg(TransferDlg.TransferTypes.Return, attachedKeys);
                    transferDlg.ShowDialog();
                }
                else
                {
                    MessageBox.Show("No keys can be returned.");
                }
            }
            else
            {
                MessageBox.Show("No keys can be returned.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout splits the tab into two table rows of 50% each. The days spinner
        /// starts at 1 with a minimum of 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.paramGroupBox = new System.Windows.Forms.GroupBox();
            this.iPv4AddressTextBox = new LicenseManager.Controls.IPv4AddressTextBox();
            this.ipLabel = new System.Windows.Forms.Label();
            this.applyButton = new System.Windows.Forms.Button();
            this.useNetworkCheckbox = new System.Windows.Forms.CheckBox();
            this.checkoutGroupBox = new System.Windows.Forms.GroupBox();
            this.returnButton = new System.Windows.Forms.Button();
            this.checkoutButton = new System.Windows.Forms.Button();
            this.daysLabel = new System.Windows.Forms.Label();
            this.daysInput = new System.Windows.Forms.NumericUpDown();
            this.checkoutLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.paramGroupBox.SuspendLayout();
            this.checkoutGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daysInput)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.paramGroupBox, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.checkoutGroupBox, 0, 1);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(622, 317);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // paramGroupBox
            // 
            this.paramGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.paramGroupBox.Controls.Add(this.iPv4AddressTextBox);
            this.paramGroupBox.Controls.Add(this.ipLabel);
            this.paramGroupBox.Controls.Add(this.applyButton);
            this.paramGroupBox.Controls.Add(this.useNetworkCheckbox);
            this.paramGroupBox.Location = new System.Drawing.Point(3, 3);
            this.paramGroupBox.Name = "paramGroupBox";
            this.paramGroupBox.Size = new System.Drawing.Size(616, 152);
            this.paramGroupBox.TabIndex = 0;
            this.paramGroupBox.TabStop = false;
            this.paramGroupBox.Text = "Parameter";
            // 
            // iPv4AddressTextBox
            // 
            this.iPv4AddressTextBox.AutoSize = true;
            this.iPv4AddressTextBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.iPv4AddressTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.iPv4AddressTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.iPv4AddressTextBox.Location = new System.Drawing.Point(223, 94);
            this.iPv4AddressTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.iPv4AddressTextBox.Name = "iPv4AddressTextBox";
            this.iPv4AddressTextBox.Size = new System.Drawing.Size(169, 24);
            this.iPv4AddressTextBox.TabIndex = 3;
            // 
            // ipLabel
            // 
            this.ipLabel.AutoSize = true;
            this.ipLabel.Location = new System.Drawing.Point(25, 94);
            this.ipLabel.Name = "ipLabel";
            this.ipLabel.Size = new System.Drawing.Size(123, 20);
            this.ipLabel.TabIndex = 2;
            this.ipLabel.Text = "Server IP Address";
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(446, 41);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(120, 32);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // useNetworkCheckbox
            // 
            this.useNetworkCheckbox.AutoSize = true;
            this.useNetworkCheckbox.Location = new System.Drawing.Point(25, 41);
            this.useNetworkCheckbox.Name = "useNetworkCheckbox";
            this.useNetworkCheckbox.Size = new System.Drawing.Size(167, 24);
            this.useNetworkCheckbox.TabIndex = 0;
            this.useNetworkCheckbox.Text = "Use Network License";
            this.useNetworkCheckbox.UseVisualStyleBackColor = true;
            // 
            // checkoutGroupBox
            // 
            this.checkoutGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkoutGroupBox.Controls.Add(this.returnButton);
            this.checkoutGroupBox.Controls.Add(this.checkoutButton);
            this.checkoutGroupBox.Controls.Add(this.daysLabel);
            this.checkoutGroupBox.Controls.Add(this.daysInput);
            this.checkoutGroupBox.Controls.Add(this.checkoutLabel);
            this.checkoutGroupBox.Location = new System.Drawing.Point(3, 161);
            this.checkoutGroupBox.Name = "checkoutGroupBox";
            this.checkoutGroupBox.Size = new System.Drawing.Size(616, 153);
            this.checkoutGroupBox.TabIndex = 1;
            this.checkoutGroupBox.TabStop = false;
            this.checkoutGroupBox.Text = "Checkout a License";
            // 
            // returnButton
            // 
            this.returnButton.Location = new System.Drawing.Point(223, 90);
            this.returnButton.Name = "returnButton";
            this.returnButton.Size = new System.Drawing.Size(168, 32);
            this.returnButton.TabIndex = 4;
            this.returnButton.Text = "Return License";
            this.returnButton.UseVisualStyleBackColor = true;
            this.returnButton.Click += new System.EventHandler(this.returnButton_Click);
            // 
            // checkoutButton
            // 
            this.checkoutButton.Location = new System.Drawing.Point(25, 90);
            this.checkoutButton.Name = "checkoutButton";
            this.checkoutButton.Size = new System.Drawing.Size(168, 32);
            this.checkoutButton.TabIndex = 3;
            this.checkoutButton.Text = "Checkout License";
            this.checkoutButton.UseVisualStyleBackColor = true;
            this.checkoutButton.Click += new System.EventHandler(this.checkoutButton_Click);
            // 
            // daysLabel
            // 
            this.daysLabel.AutoSize = true;
            this.daysLabel.Location = new System.Drawing.Point(464, 47);
            this.daysLabel.Name = "daysLabel";
            this.daysLabel.Size = new System.Drawing.Size(39, 20);
            this.daysLabel.TabIndex = 2;
            this.daysLabel.Text = "days";
            // 
            // daysInput
            // 
            this.daysInput.Location = new System.Drawing.Point(345, 45);
            this.daysInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.daysInput.Name = "daysInput";
            this.daysInput.Size = new System.Drawing.Size(95, 27);
            this.daysInput.TabIndex = 1;
            this.daysInput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkoutLabel
            // 
            this.checkoutLabel.AutoSize = true;
            this.checkoutLabel.Location = new System.Drawing.Point(25, 47);
            this.checkoutLabel.Name = "checkoutLabel";
            this.checkoutLabel.Size = new System.Drawing.Size(292, 20);
            this.checkoutLabel.TabIndex = 0;
            this.checkoutLabel.Text = "Checkout a License seat from the server for";
            // 
            // NetworkClientTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "NetworkClientTab";
            this.Size = new System.Drawing.Size(625, 320);
            this.Load += new System.EventHandler(this.NetworkClientTab_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.paramGroupBox.ResumeLayout(false);
            this.paramGroupBox.PerformLayout();
            this.checkoutGroupBox.ResumeLayout(false);
            this.checkoutGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daysInput)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
