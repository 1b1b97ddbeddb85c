namespace LicenseManager.Tabs
{
    partial class toolsTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.linkLabelRun = new System.Windows.Forms.LinkLabel();
            this.linkLabelRestart = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // linkLabelRun
            // 
            this.linkLabelRun.AutoSize = true;
            this.linkLabelRun.Location = new System.Drawing.Point(66, 53);
            this.linkLabelRun.Name = "linkLabelRun";
            this.linkLabelRun.Size = new System.Drawing.Size(115, 20);
            this.linkLabelRun.TabIndex = 0;
            this.linkLabelRun.TabStop = true;
            this.linkLabelRun.Text = "Run Diagnostics";
            this.linkLabelRun.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRun_LinkClicked);
            // 
            // linkLabelRestart
            // 
            this.linkLabelRestart.AutoSize = true;
            this.linkLabelRestart.Location = new System.Drawing.Point(66, 108);
            this.linkLabelRestart.Name = "linkLabelRestart";
            this.linkLabelRestart.Size = new System.Drawing.Size(233, 20);
            this.linkLabelRestart.TabIndex = 1;
            this.linkLabelRestart.TabStop = true;
            this.linkLabelRestart.Text = "Restart License Service(HASPLMS)";
            this.linkLabelRestart.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRestart_LinkClicked);
            // 
            // tools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelRestart);
            this.Controls.Add(this.linkLabelRun);
            this.Name = "tools";
            this.Size = new System.Drawing.Size(625, 320);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        private System.Windows.Forms.LinkLabel linkLabelRun;
        private System.Windows.Forms.LinkLabel linkLabelRestart;
    }
}
