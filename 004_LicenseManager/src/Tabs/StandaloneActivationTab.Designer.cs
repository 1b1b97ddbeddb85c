namespace LicenseManager.Tabs
{
    partial class StandaloneActivationTab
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
            this.productKeyGroupBox = new System.Windows.Forms.GroupBox();
            this.activateButton = new System.Windows.Forms.Button();
            this.productKeyTextBox = new System.Windows.Forms.TextBox();
            this.productKeyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // productKeyGroupBox
            // 
            this.productKeyGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.productKeyGroupBox.AutoSize = true;
            this.productKeyGroupBox.Controls.Add(this.activateButton);
            this.productKeyGroupBox.Controls.Add(this.productKeyTextBox);
            this.productKeyGroupBox.Location = new System.Drawing.Point(91, 65);
            this.productKeyGroupBox.Name = "productKeyGroupBox";
            this.productKeyGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.productKeyGroupBox.Size = new System.Drawing.Size(446, 149);
            this.productKeyGroupBox.TabIndex = 0;
            this.productKeyGroupBox.TabStop = false;
            this.productKeyGroupBox.Text = "Product Key/Entitlement ID";
            // 
            // activateButton
            // 
            this.activateButton.Location = new System.Drawing.Point(161, 84);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(120, 32);
            this.activateButton.TabIndex = 1;
            this.activateButton.Text = "Activate";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // productKeyTextBox
            // 
            this.productKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.productKeyTextBox.Location = new System.Drawing.Point(13, 33);
            this.productKeyTextBox.Name = "productKeyTextBox";
            this.productKeyTextBox.Size = new System.Drawing.Size(419, 27);
            this.productKeyTextBox.TabIndex = 0;
            // 
            // StandaloneActivationTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.productKeyGroupBox);
            this.Name = "StandaloneActivationTab";
            this.Size = new System.Drawing.Size(625, 320);
            this.Load += new System.EventHandler(this.StandaloneActivationTab_Load);
            this.productKeyGroupBox.ResumeLayout(false);
            this.productKeyGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox productKeyGroupBox;
        private System.Windows.Forms.Button activateButton;
        private System.Windows.Forms.TextBox productKeyTextBox;
    }
}
