namespace LicenseManager.Tabs

{
    partial class InfoTab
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

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            productKeyValue = new System.Windows.Forms.Label();
            activatedValue = new System.Windows.Forms.Label();
            productLabel = new System.Windows.Forms.Label();
            productValue = new System.Windows.Forms.Label();
            versionLabel = new System.Windows.Forms.Label();
            versionValue = new System.Windows.Forms.Label();
            keyIDLabel = new System.Windows.Forms.Label();
            keyIDValue = new System.Windows.Forms.Label();
            typeLabel = new System.Windows.Forms.Label();
            typeValue = new System.Windows.Forms.Label();
            expiresLabel = new System.Windows.Forms.Label();
            expiresValue = new System.Windows.Forms.Label();
            statusValue = new System.Windows.Forms.Label();
            customerNumberLabel = new System.Windows.Forms.Label();
            customerNumberValue = new System.Windows.Forms.Label();
            productKeyLabel = new System.Windows.Forms.Label();
            activatedLabel = new System.Windows.Forms.Label();
            statusLabel = new System.Windows.Forms.Label();
            copyInfoLink = new System.Windows.Forms.LinkLabel();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel.ColumnCount = 2;
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            tableLayoutPanel.Controls.Add(productKeyValue, 1, 0);
            tableLayoutPanel.Controls.Add(activatedValue, 1, 1);
            tableLayoutPanel.Controls.Add(productLabel, 0, 2);
            tableLayoutPanel.Controls.Add(productValue, 1, 2);
            tableLayoutPanel.Controls.Add(versionLabel, 0, 3);
            tableLayoutPanel.Controls.Add(versionValue, 1, 3);
            tableLayoutPanel.Controls.Add(keyIDLabel, 0, 4);
            tableLayoutPanel.Controls.Add(keyIDValue, 1, 4);
            tableLayoutPanel.Controls.Add(typeLabel, 0, 5);
            tableLayoutPanel.Controls.Add(typeValue, 1, 5);
            tableLayoutPanel.Controls.Add(expiresLabel, 0, 6);
            tableLayoutPanel.Controls.Add(expiresValue, 1, 6);
            tableLayoutPanel.Controls.Add(statusValue, 1, 7);
            tableLayoutPanel.Controls.Add(customerNumberLabel, 0, 8);
            tableLayoutPanel.Controls.Add(customerNumberValue, 1, 8);
            tableLayoutPanel.Controls.Add(statusLabel, 0, 7);
            tableLayoutPanel.Controls.Add(productKeyLabel, 0, 0);
            tableLayoutPanel.Controls.Add(activatedLabel, 0, 1);
            tableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 9;
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10.830325F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10.830325F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.111111F));
            tableLayoutPanel.Size = new System.Drawing.Size(619, 277);
            tableLayoutPanel.TabIndex = 0;
            // 
            // productKeyValue
            // 
            productKeyValue.AutoSize = true;
            productKeyValue.Enabled = false;
            productKeyValue.Location = new System.Drawing.Point(157, 0);
            productKeyValue.Name = "productKeyValue";
            productKeyValue.Size = new System.Drawing.Size(85, 20);
            productKeyValue.TabIndex = 1;
            productKeyValue.Text = "Retrieving...";
            // 
            // activatedValue
            // 
            activatedValue.AutoSize = true;
            activatedValue.Enabled = false;
            activatedValue.Location = new System.Drawing.Point(157, 30);
            activatedValue.Name = "activatedValue";
            activatedValue.Size = new System.Drawing.Size(85, 20);
            activatedValue.TabIndex = 3;
            activatedValue.Text = "Retrieving...";
            // 
            // productLabel
            // 
            productLabel.AutoSize = true;
            productLabel.Location = new System.Drawing.Point(3, 60);
            productLabel.Name = "productLabel";
            productLabel.Size = new System.Drawing.Size(60, 20);
            productLabel.TabIndex = 4;
            productLabel.Text = "Product";
            // 
            // productValue
            // 
            productValue.AutoSize = true;
            productValue.Enabled = false;
            productValue.Location = new System.Drawing.Point(157, 60);
            productValue.Name = "productValue";
            productValue.Size = new System.Drawing.Size(85, 20);
            productValue.TabIndex = 5;
            productValue.Text = "Retrieving...";
            // 
            // versionLabel
            // 
            versionLabel.AutoSize = true;
            versionLabel.Location = new System.Drawing.Point(3, 90);
            versionLabel.Name = "versionLabel";
            versionLabel.Size = new System.Drawing.Size(57, 20);
            versionLabel.TabIndex = 6;
            versionLabel.Text = "Version";
            // 
            // versionValue
            // 
            versionValue.AutoSize = true;
            versionValue.Enabled = false;
            versionValue.Location = new System.Drawing.Point(157, 90);
            versionValue.Name = "versionValue";
            versionValue.Size = new System.Drawing.Size(85, 20);
            versionValue.TabIndex = 7;
            versionValue.Text = "Retrieving...";
            // 
            // keyIDLabel
            // 
            keyIDLabel.AutoSize = true;
            keyIDLabel.Location = new System.Drawing.Point(3, 120);
            keyIDLabel.Name = "keyIDLabel";
            keyIDLabel.Size = new System.Drawing.Size(52, 20);
            keyIDLabel.TabIndex = 8;
            keyIDLabel.Text = "Key ID";
            // 
            // keyIDValue
            // 
            keyIDValue.AutoSize = true;
            keyIDValue.Enabled = false;
            keyIDValue.Location = new System.Drawing.Point(157, 120);
            keyIDValue.Name = "keyIDValue";
            keyIDValue.Size = new System.Drawing.Size(85, 20);
            keyIDValue.TabIndex = 9;
            keyIDValue.Text = "Retrieving...";
            // 
            // typeLabel
            // 
            typeLabel.AutoSize = true;
            typeLabel.Location = new System.Drawing.Point(3, 150);
            typeLabel.Name = "typeLabel";
            typeLabel.Size = new System.Drawing.Size(40, 20);
            typeLabel.TabIndex = 10;
            typeLabel.Text = "Type";
            // 
            // typeValue
            // 
            typeValue.AutoSize = true;
            typeValue.Enabled = false;
            typeValue.Location = new System.Drawing.Point(157, 150);
            typeValue.Name = "typeValue";
            typeValue.Size = new System.Drawing.Size(85, 20);
            typeValue.TabIndex = 11;
            typeValue.Text = "Retrieving...";
            // 
            // expiresLabel
            // 
            expiresLabel.AutoSize = true;
            expiresLabel.Location = new System.Drawing.Point(3, 180);
            expiresLabel.Name = "expiresLabel";
            expiresLabel.Size = new System.Drawing.Size(56, 20);
            expiresLabel.TabIndex = 12;
            expiresLabel.Text = "Expires";
            // 
            // expiresValue
            // 
            expiresValue.AutoSize = true;
            expiresValue.Enabled = false;
            expiresValue.Location = new System.Drawing.Point(157, 180);
            expiresValue.Name = "expiresValue";
            expiresValue.Size = new System.Drawing.Size(85, 20);
            expiresValue.TabIndex = 13;
            expiresValue.Text = "Retrieving...";
            // 
            // statusValue
            // 
            statusValue.AutoSize = true;
            statusValue.Enabled = false;
            statusValue.Location = new System.Drawing.Point(157, 210);
            statusValue.Name = "statusValue";
            statusValue.Size = new System.Drawing.Size(85, 20);
            statusValue.TabIndex = 15;
            statusValue.Text = "Retrieving...";
            // 
            // customerNumberLabel
            // 
            customerNumberLabel.AutoSize = true;
            customerNumberLabel.Location = new System.Drawing.Point(3, 240);
            customerNumberLabel.Name = "customerNumberLabel";
            customerNumberLabel.Size = new System.Drawing.Size(130, 20);
            customerNumberLabel.TabIndex = 16;
            customerNumberLabel.Text = "Customer Number";
            // 
            // customerNumberValue
            // 
            customerNumberValue.AutoSize = true;
            customerNumberValue.Enabled = false;
            customerNumberValue.Location = new System.Drawing.Point(157, 240);
            customerNumberValue.Name = "customerNumberValue";
            customerNumberValue.Size = new System.Drawing.Size(85, 20);
            customerNumberValue.TabIndex = 17;
            customerNumberValue.Text = "Retrieving...";
            // 
            // productKeyLabel
            // 
            productKeyLabel.AutoSize = true;
            productKeyLabel.Location = new System.Drawing.Point(3, 0);
            productKeyLabel.Name = "productKeyLabel";
            productKeyLabel.Size = new System.Drawing.Size(104, 20);
            productKeyLabel.TabIndex = 0;
            productKeyLabel.Text = "Entitlement ID";
            // 
            // activatedLabel
            // 
            activatedLabel.AutoSize = true;
            activatedLabel.Location = new System.Drawing.Point(3, 30);
            activatedLabel.Name = "activatedLabel";
            activatedLabel.Size = new System.Drawing.Size(72, 20);
            activatedLabel.TabIndex = 2;
            activatedLabel.Text = "Activated";
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Location = new System.Drawing.Point(3, 210);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(49, 20);
            statusLabel.TabIndex = 14;
            statusLabel.Text = "Status";
            // 
            // copyInfoLink
            // 
            copyInfoLink.AutoSize = true;
            copyInfoLink.Location = new System.Drawing.Point(276, 283);
            copyInfoLink.Name = "copyInfoLink";
            copyInfoLink.Size = new System.Drawing.Size(73, 20);
            copyInfoLink.TabIndex = 1;
            copyInfoLink.TabStop = true;
            copyInfoLink.Text = "Copy Info";
            copyInfoLink.LinkClicked += copyInfoLink_LinkClicked;
            // 
            // InfoTab
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(copyInfoLink);
            Controls.Add(tableLayoutPanel);
            Name = "InfoTab";
            Size = new System.Drawing.Size(625, 320);
            Load += InfoTab_Load;
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label productKeyLabel;
        private System.Windows.Forms.Label keyIDLabel;
        private System.Windows.Forms.Label productKeyValue;
        private System.Windows.Forms.Label activatedLabel;
        private System.Windows.Forms.Label activatedValue;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label productValue;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label versionValue;
        private System.Windows.Forms.Label keyIDValue;
        private System.Windows.Forms.Label typeLabel;
        private System.Windows.Forms.Label typeValue;
        private System.Windows.Forms.Label expiresLabel;
        private System.Windows.Forms.Label expiresValue;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label statusValue;
        private System.Windows.Forms.Label customerNumberLabel;
        private System.Windows.Forms.Label customerNumberValue;
        private System.Windows.Forms.LinkLabel copyInfoLink;
    }
}
