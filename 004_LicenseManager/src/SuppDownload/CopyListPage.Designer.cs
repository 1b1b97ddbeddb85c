namespace LicenseManager.SuppDownload
{
    partial class CopyListPage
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
            this.labelCopy = new System.Windows.Forms.Label();
            this.copyListView = new System.Windows.Forms.ListView();
            this.columnFile = new System.Windows.Forms.ColumnHeader();
            this.columnDestination = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // labelCopy
            // 
            this.labelCopy.AutoSize = true;
            this.labelCopy.Location = new System.Drawing.Point(12, 12);
            this.labelCopy.Name = "labelCopy";
            this.labelCopy.TabIndex = 0;
            this.labelCopy.Text = "Reading the packup...";
            // 
            // copyListView
            // 
            this.copyListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFile,
            this.columnDestination});
            this.copyListView.Location = new System.Drawing.Point(12, 44);
            this.copyListView.Name = "copyListView";
            this.copyListView.Size = new System.Drawing.Size(736, 324);
            this.copyListView.TabIndex = 1;
            this.copyListView.View = System.Windows.Forms.View.Details;
            // 
            // columnFile
            // 
            this.columnFile.Text = "File";
            this.columnFile.Width = 300;
            // 
            // columnDestination
            // 
            this.columnDestination.Text = "Destination";
            this.columnDestination.Width = 420;
            // 
            // CopyListPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.copyListView);
            this.Controls.Add(this.labelCopy);
            this.Name = "CopyListPage";
            this.Size = new System.Drawing.Size(760, 380);
            this.Load += new System.EventHandler(this.CopyListPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelCopy;
        private System.Windows.Forms.ListView copyListView;
        private System.Windows.Forms.ColumnHeader columnFile;
        private System.Windows.Forms.ColumnHeader columnDestination;
    }
}
