namespace LicenseManager.Tabs
{
    partial class UpdateTab
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.productKeyGroupBox = new System.Windows.Forms.GroupBox();
            this.updateButton = new System.Windows.Forms.Button();
            this.productKeyTextBox = new System.Windows.Forms.TextBox();
            this.productKeyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // productKeyGroupBox
            // 
            this.productKeyGroupBox.Controls.Add(this.updateButton);
            this.productKeyGroupBox.Controls.Add(this.productKeyTextBox);
            this.productKeyGroupBox.Location = new System.Drawing.Point(91, 65);
            this.productKeyGroupBox.Name = "productKeyGroupBox";
            this.productKeyGroupBox.Size = new System.Drawing.Size(446, 149);
            this.productKeyGroupBox.TabIndex = 0;
            this.productKeyGroupBox.TabStop = false;
            this.productKeyGroupBox.Text = "Product Key/Entitlement ID";
            // 
            // updateButton
            // 
            this.updateButton.Location = new System.Drawing.Point(161, 84);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(120, 32);
            this.updateButton.TabIndex = 1;
            this.updateButton.Text = "Update";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // productKeyTextBox
            // 
            this.productKeyTextBox.Location = new System.Drawing.Point(13, 33);
            this.productKeyTextBox.Name = "productKeyTextBox";
            this.productKeyTextBox.Size = new System.Drawing.Size(419, 27);
            this.productKeyTextBox.TabIndex = 0;
            // 
            // UpdateTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.productKeyGroupBox);
            this.Name = "UpdateTab";
            this.Size = new System.Drawing.Size(625, 320);
            this.productKeyGroupBox.ResumeLayout(false);
            this.productKeyGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox productKeyGroupBox;
        private System.Windows.Forms.Button updateButton;
        private System.Windows.Forms.TextBox productKeyTextBox;
    }
}
