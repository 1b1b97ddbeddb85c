namespace LicenseManager.Tabs
{
    partial class OfflineActivationTab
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.stepOneGroupBox = new System.Windows.Forms.GroupBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.saveLabel = new System.Windows.Forms.Label();
            this.stepTwoGroupBox = new System.Windows.Forms.GroupBox();
            this.productKeyLabel = new System.Windows.Forms.Label();
            this.btnActivate = new System.Windows.Forms.Button();
            this.productKeyTextBox = new System.Windows.Forms.TextBox();
            this.stepThreeGroupBox = new System.Windows.Forms.GroupBox();
            this.activateButton = new System.Windows.Forms.Button();
            this.activateLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.stepOneGroupBox.SuspendLayout();
            this.stepTwoGroupBox.SuspendLayout();
            this.stepThreeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tableLayoutPanel1.AutoSize = true;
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
            this.stepOneGroupBox.Text = "Step 1";
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(427, 60);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(155, 32);
            this.saveButton.TabIndex = 2;
            this.saveButton.Text = "Save MAC ID";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // saveLabel
            // 
            this.saveLabel.AutoSize = true;
            this.saveLabel.Location = new System.Drawing.Point(14, 32);
            this.saveLabel.Name = "saveLabel";
            this.saveLabel.Size = new System.Drawing.Size(278, 20);
            this.saveLabel.TabIndex = 0;
            this.saveLabel.Text = "Click Save MAC ID to Save a MAC ID file.";
            // 
            // stepTwoGroupBox
            // 
            this.stepTwoGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.stepTwoGroupBox.Controls.Add(this.productKeyLabel);
            this.stepTwoGroupBox.Controls.Add(this.btnActivate);
            this.stepTwoGroupBox.Controls.Add(this.productKeyTextBox);
            this.stepTwoGroupBox.Location = new System.Drawing.Point(3, 107);
            this.stepTwoGroupBox.Name = "stepTwoGroupBox";
            this.stepTwoGroupBox.Size = new System.Drawing.Size(613, 98);
            this.stepTwoGroupBox.TabIndex = 4;
            this.stepTwoGroupBox.TabStop = false;
            this.stepTwoGroupBox.Text = "Step 2";
            // 
            // productKeyLabel
            // 
            this.productKeyLabel.AutoSize = true;
            this.productKeyLabel.Location = new System.Drawing.Point(11, 27);
            this.productKeyLabel.Name = "productKeyLabel";
            this.productKeyLabel.Size = new System.Drawing.Size(475, 20);
            this.productKeyLabel.TabIndex = 4;
            this.productKeyLabel.Text = "Please input the Entitlement ID and browse the MAC ID file to Activate";
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(427, 51);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(155, 36);
            this.btnActivate.TabIndex = 3;
            this.btnActivate.Text = "Activation";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // productKeyTextBox
            // 
            this.productKeyTextBox.Location = new System.Drawing.Point(11, 59);
            this.productKeyTextBox.Name = "productKeyTextBox";
            this.productKeyTextBox.Size = new System.Drawing.Size(373, 27);
            this.productKeyTextBox.TabIndex = 1;
            // 
            // stepThreeGroupBox
            // 
            this.stepThreeGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.stepThreeGroupBox.Controls.Add(this.activateButton);
            this.stepThreeGroupBox.Controls.Add(this.activateLabel);
            this.stepThreeGroupBox.Location = new System.Drawing.Point(3, 225);
            this.stepThreeGroupBox.Name = "stepThreeGroupBox";
            this.stepThreeGroupBox.Size = new System.Drawing.Size(613, 72);
            this.stepThreeGroupBox.TabIndex = 1;
            this.stepThreeGroupBox.TabStop = false;
            this.stepThreeGroupBox.Text = "Step 3";
            // 
            // activateButton
            // 
            this.activateButton.Location = new System.Drawing.Point(422, 36);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(160, 32);
            this.activateButton.TabIndex = 1;
            this.activateButton.Text = "Deploy License";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // activateLabel
            // 
            this.activateLabel.AutoSize = true;
            this.activateLabel.Location = new System.Drawing.Point(14, 43);
            this.activateLabel.Name = "activateLabel";
            this.activateLabel.Size = new System.Drawing.Size(336, 20);
            this.activateLabel.TabIndex = 0;
            this.activateLabel.Text = "Click button to browse the file generated in step2";
            // 
            // OfflineActivationTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OfflineActivationTab";
            this.Size = new System.Drawing.Size(625, 320);
            this.Load += new System.EventHandler(this.OfflineActivationTab_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.stepOneGroupBox.ResumeLayout(false);
            this.stepOneGroupBox.PerformLayout();
            this.stepTwoGroupBox.ResumeLayout(false);
            this.stepTwoGroupBox.PerformLayout();
            this.stepThreeGroupBox.ResumeLayout(false);
            this.stepThreeGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox stepOneGroupBox;
        private System.Windows.Forms.GroupBox stepThreeGroupBox;
        private System.Windows.Forms.Label saveLabel;
        private System.Windows.Forms.TextBox productKeyTextBox;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button activateButton;
        private System.Windows.Forms.Label activateLabel;
        private System.Windows.Forms.GroupBox stepTwoGroupBox;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Label productKeyLabel;
    }
}
