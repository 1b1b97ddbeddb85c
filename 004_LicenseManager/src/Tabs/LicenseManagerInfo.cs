/*
 * Tab page that shows the running assembly's version and the Sentinel runtime version in one label
 * when the control loads. Every other control in its group box is created hidden and has no
 * handler attached, so only that label is visible.
 */
namespace LicenseManager.Tabs
{
    public class LicenseManagerInfo : UserControl
    {
        private System.Windows.Forms.GroupBox grpLicenseManager;
        private System.Windows.Forms.Label lbCurrentVersion;
        private System.Windows.Forms.Label lbLatestUpdate;
        private System.Windows.Forms.Button btnCheckUpdate;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.TextBox textInterval;
        private System.Windows.Forms.CheckBox chkEnableAutoUpdate;
        private System.Windows.Forms.Label lblNextStatus;
        private System.ComponentModel.IContainer components = null;

        public LicenseManagerInfo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The caption is fixed: the getter always returns the same string and the setter discards
        /// any assigned value.
        /// </summary>
        public override string Text { get => "License Manager Info"; set { } }

        private void LicenseManagerInfo_Load(object sender, EventArgs e)
        {
            string currentVersion = "Current Version:";
            // If the assembly has no version, `?.` yields null and the concatenation adds nothing,
            // leaving just the prefix.
            currentVersion += System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            currentVersion += "  Sentinel Run Time Version: ";
            currentVersion += Utility.GetSentinelRuntimeVersion();
            this.lbCurrentVersion.Text = currentVersion;  
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpLicenseManager = new System.Windows.Forms.GroupBox();
            this.lblNextStatus = new System.Windows.Forms.Label();
            this.lbLatestUpdate = new System.Windows.Forms.Label();
            this.btnCheckUpdate = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblDays = new System.Windows.Forms.Label();
            this.textInterval = new System.Windows.Forms.TextBox();
            this.chkEnableAutoUpdate = new System.Windows.Forms.CheckBox();
            this.lbCurrentVersion = new System.Windows.Forms.Label();
            this.grpLicenseManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLicenseManager
            // 
            this.grpLicenseManager.Controls.Add(this.lblNextStatus);
            this.grpLicenseManager.Controls.Add(this.lbLatestUpdate);
            this.grpLicenseManager.Controls.Add(this.btnCheckUpdate);
            this.grpLicenseManager.Controls.Add(this.btnApply);
            this.grpLicenseManager.Controls.Add(this.lblDays);
            this.grpLicenseManager.Controls.Add(this.textInterval);
            this.grpLicenseManager.Controls.Add(this.chkEnableAutoUpdate);
            this.grpLicenseManager.Controls.Add(this.lbCurrentVersion);
            this.grpLicenseManager.Location = new System.Drawing.Point(35, 29);
            this.grpLicenseManager.Name = "grpLicenseManager";
            this.grpLicenseManager.Size = new System.Drawing.Size(560, 245);
            this.grpLicenseManager.TabIndex = 0;
            this.grpLicenseManager.TabStop = false;
            this.grpLicenseManager.Text = "License Manager Update";
            // 
            // lblNextStatus
            // 
            this.lblNextStatus.AutoSize = true;
            this.lblNextStatus.Location = new System.Drawing.Point(27, 178);
            this.lblNextStatus.Name = "lblNextStatus";
            this.lblNextStatus.Size = new System.Drawing.Size(50, 20);
            this.lblNextStatus.TabIndex = 7;
            this.lblNextStatus.Text = "label2";
            this.lblNextStatus.Visible = false;
            // 
            // lbLatestUpdate
            // 
            this.lbLatestUpdate.AutoSize = true;
            this.lbLatestUpdate.Location = new System.Drawing.Point(26, 78);
            this.lbLatestUpdate.Name = "lbLatestUpdate";
            this.lbLatestUpdate.Size = new System.Drawing.Size(114, 20);
            this.lbLatestUpdate.TabIndex = 6;
            this.lbLatestUpdate.Text = "lblLatestUpdate";
            this.lbLatestUpdate.Visible = false;
            // 
            // btnCheckUpdate
            // 
            this.btnCheckUpdate.Location = new System.Drawing.Point(408, 68);
            this.btnCheckUpdate.Name = "btnCheckUpdate";
            this.btnCheckUpdate.Size = new System.Drawing.Size(134, 40);
            this.btnCheckUpdate.TabIndex = 5;
            this.btnCheckUpdate.Text = "Check for Update";
            this.btnCheckUpdate.UseVisualStyleBackColor = true;
            this.btnCheckUpdate.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(408, 118);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(134, 38);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Visible = false;
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(368, 122);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(39, 20);
            this.lblDays.TabIndex = 3;
            this.lblDays.Text = "days";
            this.lblDays.Visible = false;
            // 
            // textInterval
            // 
            this.textInterval.Location = new System.Drawing.Point(299, 120);
            this.textInterval.Name = "textInterval";
            this.textInterval.Size = new System.Drawing.Size(63, 27);
            this.textInterval.TabIndex = 2;
            this.textInterval.Visible = false;
            // 
            // chkEnableAutoUpdate
            // 
            this.chkEnableAutoUpdate.AutoSize = true;
            this.chkEnableAutoUpdate.Location = new System.Drawing.Point(27, 122);
            this.chkEnableAutoUpdate.Name = "chkEnableAutoUpdate";
            this.chkEnableAutoUpdate.Size = new System.Drawing.Size(266, 24);
            this.chkEnableAutoUpdate.TabIndex = 1;
            this.chkEnableAutoUpdate.Text = "Enable auto update checking every ";
            this.chkEnableAutoUpdate.UseVisualStyleBackColor = true;
            this.chkEnableAutoUpdate.Visible = false;
            // 
            // lbCurrentVersion
            // 
            this.lbCurrentVersion.AutoSize = true;
            this.lbCurrentVersion.Location = new System.Drawing.Point(26, 36);
            this.lbCurrentVersion.Name = "lbCurrentVersion";
            this.lbCurrentVersion.Size = new System.Drawing.Size(50, 20);
            this.lbCurrentVersion.TabIndex = 0;
            this.lbCurrentVersion.Text = "label1";
            // 
            // LicenseManagerInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpLicenseManager);
            this.Name = "LicenseManagerInfo";
            this.Size = new System.Drawing.Size(625, 320);
            this.Load += new System.EventHandler(this.LicenseManagerInfo_Load);
            this.grpLicenseManager.ResumeLayout(false);
            this.grpLicenseManager.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
