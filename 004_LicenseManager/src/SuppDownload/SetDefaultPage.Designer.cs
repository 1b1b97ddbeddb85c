namespace LicenseManager.SuppDownload
{
    partial class SetDefaultPage
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMachine = new System.Windows.Forms.Label();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.labelToolInv = new System.Windows.Forms.Label();
            this.textBoxMachine = new System.Windows.Forms.TextBox();
            this.textBoxMaterial = new System.Windows.Forms.TextBox();
            this.textBoxToolInv = new System.Windows.Forms.TextBox();
            this.buttonMachine = new System.Windows.Forms.Button();
            this.buttonMaterial = new System.Windows.Forms.Button();
            this.buttonToolInv = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMachine
            // 
            this.labelMachine.AutoSize = true;
            this.labelMachine.Location = new System.Drawing.Point(95, 90);
            this.labelMachine.Name = "labelMachine";
            this.labelMachine.Size = new System.Drawing.Size(92, 20);
            this.labelMachine.TabIndex = 0;
            this.labelMachine.Text = "Machine File";
            // 
            // labelMaterial
            // 
            this.labelMaterial.AutoSize = true;
            this.labelMaterial.Location = new System.Drawing.Point(95, 163);
            this.labelMaterial.Name = "labelMaterial";
            this.labelMaterial.Size = new System.Drawing.Size(91, 20);
            this.labelMaterial.TabIndex = 1;
            this.labelMaterial.Text = "Material File";
            // 
            // labelToolInv
            // 
            this.labelToolInv.AutoSize = true;
            this.labelToolInv.Location = new System.Drawing.Point(95, 236);
            this.labelToolInv.Name = "labelToolInv";
            this.labelToolInv.Size = new System.Drawing.Size(103, 20);
            this.labelToolInv.TabIndex = 2;
            this.labelToolInv.Text = "Tool Inventory";
            // 
            // textBoxMachine
            // 
            this.textBoxMachine.Location = new System.Drawing.Point(228, 87);
            this.textBoxMachine.Name = "textBoxMachine";
            this.textBoxMachine.ReadOnly = true;
            this.textBoxMachine.Size = new System.Drawing.Size(351, 27);
            this.textBoxMachine.TabIndex = 3;
            // 
            // textBoxMaterial
            // 
            this.textBoxMaterial.Location = new System.Drawing.Point(228, 160);
            this.textBoxMaterial.Name = "textBoxMaterial";
            this.textBoxMaterial.ReadOnly = true;
            this.textBoxMaterial.Size = new System.Drawing.Size(351, 27);
            this.textBoxMaterial.TabIndex = 4;
            // 
            // textBoxToolInv
            // 
            this.textBoxToolInv.Location = new System.Drawing.Point(228, 233);
            this.textBoxToolInv.Name = "textBoxToolInv";
            this.textBoxToolInv.ReadOnly = true;
            this.textBoxToolInv.Size = new System.Drawing.Size(351, 27);
            this.textBoxToolInv.TabIndex = 5;
            // 
            // buttonMachine
            // 
            this.buttonMachine.Location = new System.Drawing.Point(598, 86);
            this.buttonMachine.Name = "buttonMachine";
            this.buttonMachine.Size = new System.Drawing.Size(35, 29);
            this.buttonMachine.TabIndex = 6;
            this.buttonMachine.Text = "...";
            this.buttonMachine.UseVisualStyleBackColor = true;
            this.buttonMachine.Click += new System.EventHandler(this.buttonMachine_Click);
            // 
            // buttonMaterial
            // 
            this.buttonMaterial.Location = new System.Drawing.Point(598, 159);
            this.buttonMaterial.Name = "buttonMaterial";
            this.buttonMaterial.Size = new System.Drawing.Size(35, 29);
            this.buttonMaterial.TabIndex = 7;
            this.buttonMaterial.Text = "...";
            this.buttonMaterial.UseVisualStyleBackColor = true;
            this.buttonMaterial.Click += new System.EventHandler(this.buttonMaterial_Click);
            // 
            // buttonToolInv
            // 
            this.buttonToolInv.Location = new System.Drawing.Point(598, 232);
            this.buttonToolInv.Name = "buttonToolInv";
            this.buttonToolInv.Size = new System.Drawing.Size(35, 29);
            this.buttonToolInv.TabIndex = 8;
            this.buttonToolInv.Text = "...";
            this.buttonToolInv.UseVisualStyleBackColor = true;
            this.buttonToolInv.Click += new System.EventHandler(this.buttonToolInv_Click);
            // 
            // SetDefaultPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonToolInv);
            this.Controls.Add(this.buttonMaterial);
            this.Controls.Add(this.buttonMachine);
            this.Controls.Add(this.textBoxToolInv);
            this.Controls.Add(this.textBoxMaterial);
            this.Controls.Add(this.textBoxMachine);
            this.Controls.Add(this.labelToolInv);
            this.Controls.Add(this.labelMaterial);
            this.Controls.Add(this.labelMachine);
            this.Name = "SetDefaultPage";
            this.Size = new System.Drawing.Size(760, 380);
            this.Load += new System.EventHandler(this.SetDefaultPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelMachine;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.Label labelToolInv;
        private System.Windows.Forms.TextBox textBoxMachine;
        private System.Windows.Forms.TextBox textBoxMaterial;
        private System.Windows.Forms.TextBox textBoxToolInv;
        private System.Windows.Forms.Button buttonMachine;
        private System.Windows.Forms.Button buttonMaterial;
        private System.Windows.Forms.Button buttonToolInv;
    }
}
