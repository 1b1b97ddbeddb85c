/*
 * Tab page that opens SuppWizard in one of three ways. It can copy machine and driver files for
 * the license in use, either online or from a DRIMAC.zip on a chosen drive. It can also download a
 * packup zip for an entered entitlement id or product key, or import a packup zip picked from
 * disk. The license-based routes read the customer id from the license before any wizard starts.
 */
using LicenseLibraryProject;
using LicenseManager.SuppDownload;
using MessageBox = System.Windows.Forms.MessageBox;

namespace LicenseManager.Tabs
{
    public class FilesDownload : UserControl
    {
        public FilesDownload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a fixed caption in place of the control's stored text.
        /// </summary>
        public override string Text {
            get { return "Machine(s)/Driver(s)"; }
        }

        private void FilesDownload_Load(object sender, EventArgs e)
        {
            // Drives are listed without the trailing '\', as btnDownloadSupp_Click joins them
            // ("E:").
            foreach (string drive in Environment.GetLogicalDrives())
                comboBoxDrive.Items.Add(drive.TrimEnd('\\'));
        }

        private void btnDownloadSupp_Click(object sender, EventArgs e)
        {
            LicenseAgent.OperationResult result = new LicenseAgent.OperationResult();
            // An empty host string validates the local license; with Context.UseNetworkLicense the
            // network host is asked instead. Both routes, USB included, stop here if validation
            // fails.
            if(!Context.UseNetworkLicense)
                result = LicenseAgentLibrary.Validate(
                    Context.FeatureID,
                    ""
                    );
            else result = LicenseAgentLibrary.Validate(
                Context.FeatureID,
                Context.NetworkLicenseHost
            );
            string customerId = string.Empty;
            if (result.Success)
            {
                // The customer id is the trimmed "Memory" entry of the validation output, which
                // this cast expects to be a Dictionary<string, object>.
                string canononeID = ((Dictionary<string, object>)result.Output)["Memory"].ToString()?.Trim();
                customerId = canononeID;
            }
            else
            {
                MessageBox.Show("Cannot read license info");
                return;
            }
            if (this.radioOnline.Checked)
            {
                using var formSuppWizard = new SuppDownload.SuppWizard
                {
                    Mode = SuppWizardMode.DownloadForCurrentLicense,
                    CustomerId = customerId
                };
                formSuppWizard.ShowDialog();
            }
            else
            {
                string driveName = comboBoxDrive.Text;
                // For drive "E:" this gives "E:\AP100US\DRIMAC.zip"; with no drive chosen, the
                // empty text yields "\AP100US\DRIMAC.zip", rooted on the current drive.
                string packageToImport = driveName + "\\AP100US\\DRIMAC.zip";
                if (!File.Exists(packageToImport))
                {
                    MessageBox.Show("Cannot find the machine/drivers in selected USB drive or disk.");
                    return;
                }
                using var formSuppWizard = new SuppDownload.SuppWizard {
                    Mode = SuppWizardMode.ImportPackup,
                    PackupPath = packageToImport
                };
                formSuppWizard.ShowDialog();
            }
        }

        private void btnDownloadPK_Click(object sender, EventArgs e)
        {
            // Surrounding whitespace is dropped before the empty check, so a key made only of
            // spaces is rejected.
            string productKey = txtboxPK.Text;
            productKey = productKey.Trim();
            if(string.IsNullOrEmpty(productKey))
            {
                System.Windows.Forms.MessageBox.Show("Please input the Entitlement Id or Product key.", Context.AppTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }

            string path2Save = string.Empty;
            using var saveDlg = new SaveFileDialog
            {
                Title = "Save",
                Filter = "Packup(*.zip)|*.zip||",
                DefaultExt = ".zip",
                FileName = "DRIMAC.zip"
            };
            // The dialog only picks a destination; the wizard receives it as PackupPath and does
            // the download. Cancelling skips the wizard.
            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                path2Save = saveDlg.FileName;
                using var formSuppWizard = new SuppDownload.SuppWizard {
                    Mode = SuppWizardMode.DownloadForProductKey,
                    ProductKey = productKey, 
                    PackupPath = path2Save 
                };
                formSuppWizard.ShowDialog();
            }


        }
        private void btnPath_Click(object sender, EventArgs e)
        {
            // Exceptions from showing the dialog are ignored, leaving txtPath unchanged.
            try
            {

                using var pkgDlg = new OpenFileDialog()
                {
                    InitialDirectory = Environment.CurrentDirectory,
                    FileName = "*.zip",
                    Filter = "Packup(*.zip)|*.zip||"
                };

                if (pkgDlg.ShowDialog() == DialogResult.OK)
                {
                    txtPath.Text = pkgDlg.FileName;
                }

            }
            catch (Exception)
            {
             
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            string fileName = txtPath.Text;
            if(string.IsNullOrEmpty(fileName))
            {
                MessageBox.Show("Please select the packup file to import.");
                return;
            }
            // txtPath can also be typed into, so the path is checked here; it is not trimmed.
            if (!File.Exists(fileName))
            {
                MessageBox.Show("Cannot find the packup file to import.");
                return;
            }
            // Uses the same ImportPackup mode as the USB route, but with the user's path instead
            // of the fixed one.
            using var formSuppWizard = new SuppDownload.SuppWizard {
                Mode = SuppWizardMode.ImportPackup,
                PackupPath = fileName 
            };
            formSuppWizard.ShowDialog();
        }

        private System.ComponentModel.IContainer components = null;
        private GroupBox grpBoxCurrentLicense;
        private RadioButton radioOnline;
        private GroupBox grpBoxOffline;
        private ComboBox comboBoxDrive;
        private Button btnDownloadSupp;
        private RadioButton radioUsb;
        private Button btnDownloadPK;
        private TextBox txtPath;
        private Label lblpackup;
        private TextBox txtboxPK;
        private Label lblPK;
        private Button btnPath;
        private Button btnImport;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// radioOnline starts checked, so the online route is the default; both radio buttons sit
        /// in grpBoxCurrentLicense, which makes them mutually exclusive.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBoxCurrentLicense = new GroupBox();
            this.comboBoxDrive = new ComboBox();
            this.btnDownloadSupp = new Button();
            this.radioUsb = new RadioButton();
            this.radioOnline = new RadioButton();
            this.grpBoxOffline = new GroupBox();
            this.txtPath = new TextBox();
            this.lblpackup = new Label();
            this.txtboxPK = new TextBox();
            this.lblPK = new Label();
            this.btnPath = new Button();
            this.btnImport = new Button();
            this.btnDownloadPK = new Button();
            this.grpBoxCurrentLicense.SuspendLayout();
            this.grpBoxOffline.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxCurrentLicense
            // 
            this.grpBoxCurrentLicense.Controls.Add(this.comboBoxDrive);
            this.grpBoxCurrentLicense.Controls.Add(this.btnDownloadSupp);
            this.grpBoxCurrentLicense.Controls.Add(this.radioUsb);
            this.grpBoxCurrentLicense.Controls.Add(this.radioOnline);
            this.grpBoxCurrentLicense.Location = new Point(19, 17);
            this.grpBoxCurrentLicense.Name = "grpBoxCurrentLicense";
            this.grpBoxCurrentLicense.Size = new Size(585, 141);
            this.grpBoxCurrentLicense.TabIndex = 0;
            this.grpBoxCurrentLicense.TabStop = false;
            this.grpBoxCurrentLicense.Text = "Download and Import for Current License";
            // 
            // comboBoxDrive
            // 
            this.comboBoxDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDrive.FormattingEnabled = true;
            this.comboBoxDrive.Location = new Point(210, 87);
            this.comboBoxDrive.Name = "comboBoxDrive";
            this.comboBoxDrive.Size = new Size(99, 28);
            this.comboBoxDrive.TabIndex = 3;
            // 
            // btnDownloadSupp
            // 
            this.btnDownloadSupp.Location = new Point(336, 54);
            this.btnDownloadSupp.Name = "btnDownloadSupp";
            this.btnDownloadSupp.Size = new Size(228, 37);
            this.btnDownloadSupp.TabIndex = 2;
            this.btnDownloadSupp.Text = "Copy Machine(s) and Driver(s)";
            this.btnDownloadSupp.UseVisualStyleBackColor = true;
            this.btnDownloadSupp.Click += new EventHandler(this.btnDownloadSupp_Click);
            // 
            // radioUsb
            // 
            this.radioUsb.AutoSize = true;
            this.radioUsb.Location = new Point(23, 88);
            this.radioUsb.Name = "radioUsb";
            this.radioUsb.Size = new Size(181, 24);
            this.radioUsb.TabIndex = 1;
            this.radioUsb.Text = "Import from USB Drive";
            this.radioUsb.UseVisualStyleBackColor = true;
            // 
            // radioOnline
            // 
            this.radioOnline.AutoSize = true;
            this.radioOnline.Checked = true;
            this.radioOnline.Location = new Point(23, 48);
            this.radioOnline.Name = "radioOnline";
            this.radioOnline.Size = new Size(146, 24);
            this.radioOnline.TabIndex = 0;
            this.radioOnline.TabStop = true;
            this.radioOnline.Text = "Online Download";
            this.radioOnline.UseVisualStyleBackColor = true;
            // 
            // grpBoxOffline
            // 
            this.grpBoxOffline.Controls.Add(this.txtPath);
            this.grpBoxOffline.Controls.Add(this.lblpackup);
            this.grpBoxOffline.Controls.Add(this.txtboxPK);
            this.grpBoxOffline.Controls.Add(this.lblPK);
            this.grpBoxOffline.Controls.Add(this.btnPath);
            this.grpBoxOffline.Controls.Add(this.btnImport);
            this.grpBoxOffline.Controls.Add(this.btnDownloadPK);
            this.grpBoxOffline.Location = new Point(17, 164);
            this.grpBoxOffline.Name = "grpBoxOffline";
            this.grpBoxOffline.Size = new Size(589, 151);
            this.grpBoxOffline.TabIndex = 1;
            this.grpBoxOffline.TabStop = false;
            this.grpBoxOffline.Text = "Download/Import Packup (for Offline Computer)";
            // 
            // txtPath
            // 
            this.txtPath.Location = new Point(201, 103);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new Size(193, 27);
            this.txtPath.TabIndex = 6;
            // 
            // lblpackup
            // 
            this.lblpackup.Location = new Point(6, 106);
            this.lblpackup.Name = "lblpackup";
            this.lblpackup.Size = new Size(182, 31);
            this.lblpackup.TabIndex = 5;
            this.lblpackup.Text = "Machine/Driver Packup:";
            // 
            // txtboxPK
            // 
            this.txtboxPK.Location = new Point(146, 39);
            this.txtboxPK.Name = "txtboxPK";
            this.txtboxPK.Size = new Size(248, 27);
            this.txtboxPK.TabIndex = 4;
            // 
            // lblPK
            // 
            this.lblPK.Location = new Point(6, 29);
            this.lblPK.Name = "lblPK";
            this.lblPK.Size = new Size(127, 45);
            this.lblPK.TabIndex = 3;
            this.lblPK.Text = "Entitlement ID/ Product Key: \r\n";
            // 
            // btnPath
            // 
            this.btnPath.Location = new Point(406, 99);
            this.btnPath.Name = "btnPath";
            this.btnPath.Size = new Size(65, 34);
            this.btnPath.TabIndex = 2;
            this.btnPath.Text = "...";
            this.btnPath.UseVisualStyleBackColor = true;
            this.btnPath.Click += new EventHandler(this.btnPath_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new Point(485, 99);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(74, 35);
            this.btnImport.TabIndex = 1;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // btnDownloadPK
            // 
            this.btnDownloadPK.Location = new Point(406, 29);
            this.btnDownloadPK.Name = "btnDownloadPK";
            this.btnDownloadPK.Size = new Size(156, 42);
            this.btnDownloadPK.TabIndex = 0;
            this.btnDownloadPK.Text = "Download Packup";
            this.btnDownloadPK.UseVisualStyleBackColor = true;
            this.btnDownloadPK.Click += new EventHandler(this.btnDownloadPK_Click);
            // 
            // FilesDownload
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grpBoxOffline);
            this.Controls.Add(this.grpBoxCurrentLicense);
            this.Name = "FilesDownload";
            this.Size = new Size(625, 320);
            this.Load += new EventHandler(this.FilesDownload_Load);
            this.grpBoxCurrentLicense.ResumeLayout(false);
            this.grpBoxCurrentLicense.PerformLayout();
            this.grpBoxOffline.ResumeLayout(false);
            this.grpBoxOffline.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
