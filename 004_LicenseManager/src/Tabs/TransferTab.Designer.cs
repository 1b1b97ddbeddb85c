namespace LicenseManager.Tabs
{
    partial class TransferTab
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.stepOneGroupBox = new System.Windows.Forms.GroupBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.saveLabel = new System.Windows.Forms.Label();
            this.stepTwoGroupBox = new System.Windows.Forms.GroupBox();
            this.transferButton = new System.Windows.Forms.Button();
            this.transferLabel = new System.Windows.Forms.Label();
            this.stepThreeGroupBox = new System.Windows.Forms.GroupBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.applyLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.stepOneGroupBox.SuspendLayout();
            this.stepTwoGroupBox.SuspendLayout();
            this.stepThreeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.stepOneGroupBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.stepTwoGroupBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.stepThreeGroupBox, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(619, 314);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // stepOneGroupBox
            // 
            this.stepOneGroupBox.Controls.Add(this.saveButton);
            this.stepOneGroupBox.Controls.Add(this.saveLabel);
            this.stepOneGroupBox.Location = new System.Drawing.Point(3, 3);
            this.stepOneGroupBox.Name = "stepOneGroupBox";
            this.stepOneGroupBox.Size = new System.Drawing.Size(613, 98);
            this.stepOneGroupBox.TabIndex = 0;
            this.stepOneGroupBox.TabStop = false;
            this.stepOneGroupBox.Text = "Step 1 (destination PC)";
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(427, 56);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(155, 32);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "Save Recipient File";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // saveLabel
            // 
            this.saveLabel.AutoSize = true;
            this.saveLabel.Location = new System.Drawing.Point(14, 32);
            this.saveLabel.Name = "saveLabel";
            this.saveLabel.TabIndex = 0;
            this.saveLabel.Text = "Save this PC's recipient file and copy it to the SOURCE PC.";
            // 
            // stepTwoGroupBox
            // 
            this.stepTwoGroupBox.Controls.Add(this.transferButton);
            this.stepTwoGroupBox.Controls.Add(this.transferLabel);
            this.stepTwoGroupBox.Location = new System.Drawing.Point(3, 107);
            this.stepTwoGroupBox.Name = "stepTwoGroupBox";
            this.stepTwoGroupBox.Size = new System.Drawing.Size(613, 98);
            this.stepTwoGroupBox.TabIndex = 1;
            this.stepTwoGroupBox.TabStop = false;
            this.stepTwoGroupBox.Text = "Step 2 (source PC)";
            // 
            // transferButton
            // 
            this.transferButton.Location = new System.Drawing.Point(427, 56);
            this.transferButton.Name = "transferButton";
            this.transferButton.Size = new System.Drawing.Size(155, 32);
            this.transferButton.TabIndex = 1;
            this.transferButton.Text = "Transfer License";
            this.transferButton.UseVisualStyleBackColor = true;
            this.transferButton.Click += new System.EventHandler(this.transferButton_Click);
            // 
            // transferLabel
            // 
            this.transferLabel.AutoSize = true;
            this.transferLabel.Location = new System.Drawing.Point(14, 32);
            this.transferLabel.Name = "transferLabel";
            this.transferLabel.TabIndex = 0;
            this.transferLabel.Text = "Select a license and the recipient file to save an h2h file.";
            // 
            // stepThreeGroupBox
            // 
            this.stepThreeGroupBox.Controls.Add(this.applyButton);
            this.stepThreeGroupBox.Controls.Add(this.applyLabel);
            this.stepThreeGroupBox.Location = new System.Drawing.Point(3, 211);
            this.stepThreeGroupBox.Name = "stepThreeGroupBox";
            this.stepThreeGroupBox.Size = new System.Drawing.Size(613, 98);
            this.stepThreeGroupBox.TabIndex = 2;
            this.stepThreeGroupBox.TabStop = false;
            this.stepThreeGroupBox.Text = "Step 3 (destination PC)";
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(427, 56);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(155, 32);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "Apply h2h File";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // applyLabel
            // 
            this.applyLabel.AutoSize = true;
            this.applyLabel.Location = new System.Drawing.Point(14, 32);
            this.applyLabel.Name = "applyLabel";
            this.applyLabel.TabIndex = 0;
            this.applyLabel.Text = "Click button to browse the h2h file saved in step 2.";
            // 
            // TransferTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TransferTab";
            this.Size = new System.Drawing.Size(625, 320);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.stepOneGroupBox.ResumeLayout(false);
            this.stepOneGroupBox.PerformLayout();
            this.stepTwoGroupBox.ResumeLayout(false);
            this.stepTwoGroupBox.PerformLayout();
            this.stepThreeGroupBox.ResumeLayout(false);
            this.stepThreeGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox stepOneGroupBox;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label saveLabel;
        private System.Windows.Forms.GroupBox stepTwoGroupBox;
        private System.Windows.Forms.Button transferButton;
        private System.Windows.Forms.Label transferLabel;
        private System.Windows.Forms.GroupBox stepThreeGroupBox;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Label applyLabel;
    }
}
