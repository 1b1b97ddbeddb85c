/*
 * Shows a grid of license keys and, on OK, runs one action on the selected key, chosen by the
 * TransferTypes value fixed at construction: check it out from the network host, return it, or
 * rehost it to another PC. Rehosting reads a recipient XML file and saves the resulting h2h file.
 * The constructor binds the grid to KeysList through keyBindingSource, and the Load handler fills
 * KeysList from KeyInfoList via updateList and sets the caption. btnOK_Click maps the selected
 * grid row back to KeysList by row index, reports the outcome in a message box and then closes the
 * dialog.
 */
using LicenseLibraryProject;
using SentinelLDK;
using System.ComponentModel;
using System.Windows;
using MessageBox = System.Windows.Forms.MessageBox;

namespace LicenseManager.RehostDlg
{
    public class TransferDlg : Form
    {
        /// <summary>
        /// Sets both the caption and button text in the Load handler and picks the branch that
        /// btnOK_Click runs.
        /// </summary>
        public enum TransferTypes{
            Checkout = 0,
            Return = 1,
            Rehost = 2
        }

        /// <summary>
        /// Source keys passed to the constructor; only the Load handler reads them, copying them
        /// into KeysList.
        /// </summary>
        public List<SentinelLDK.SimpleKeys> KeyInfoList { get; set; } = new List<SentinelLDK.SimpleKeys>();

        /// <summary>
        /// Row model bound to the grid; updateList clears and refills this same instance, because
        /// the binding source holds this reference and a replaced list would not reach the grid.
        /// </summary>
        public List<KeyInfo> KeysList { get; set; } = new List<KeyInfo>();

        TransferTypes transferType;
        /// <summary>
        /// Public so the caller can read it after the dialog closes; a Checkout click sets it to
        /// the selected key id, and a Rehost click clears it.
        /// </summary>
        public string id = string.Empty;

        public TransferDlg(TransferTypes type, List<SentinelLDK.SimpleKeys> keys)
        {
            InitializeComponent();
            transferType = type;
            this.KeyInfoList = keys;
            this.KeysList = new List<KeyInfo>();
            // Binding happens while KeysList is still empty; rows appear once the Load handler
            // fills it and calls ResetBindings.
            keyBindingSource.DataSource = KeysList;
            dataGridView.DataSource = keyBindingSource;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            
            switch(transferType)
            {
                case TransferTypes.Checkout:
                    id = string.Empty;
                    // Rows are matched to KeysList by index, which holds because the grid is bound
                    // to that list and has no new-row placeholder; with several rows selected, the
                    // id of the last row the loop visits is used.
                    if(dataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0 )
                    {
                        foreach (DataGridViewRow row in dataGridView.SelectedRows)
                        {
                            var detail = KeysList[row.Index];
                            if (detail != null)
                            {
                                id = detail.KeyId;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(id))
                    {
                        MessageBox.Show("Please select one key to CheckOut");
                        return ;
                    }

                    // Checkout always goes to Context.NetworkLicenseHost for Context.CheckoutDays;
                    // the result's Success and Error decide the message shown.
                    LicenseAgent.OperationResult result = LicenseLibraryProject.LicenseAgentLibrary.CheckoutKey(
                        Context.NetworkLicenseHost, id, Context.CheckoutDays
                        );
                    if(result.Success)
                    {
                        MessageBox.Show("License Check-out successful!");
                    }else{
                        MessageBox.Show("Check-out key failed." + result.Error);
                    }
                    break;
                case TransferTypes.Return:
                    this.Text = "Return a checked-out License to Server";
                    btnOK.Text = "Return";
                    string returnKeyId = string.Empty;
                    if (dataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
                    {
                        foreach (DataGridViewRow row in dataGridView.SelectedRows)
                        {
                            var detail = KeysList[row.Index];
                            if (detail != null)
                            {
                                returnKeyId = detail.KeyId;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(returnKeyId))
                    {
                        MessageBox.Show("Please select one key to Return");
                        return;
                    }

                    // Return needs only the key id; no host is passed here.
                    LicenseAgent.OperationResult returnResult = LicenseLibraryProject.LicenseAgentLibrary.ReturnKey(returnKeyId);
                    if (returnResult.Success)
                    {
                        MessageBox.Show("License return successful!");
                    }else{
                        MessageBox.Show("return key failed." + returnResult.Error);
                    }
                    break;
                case TransferTypes.Rehost:
                    this.Text = "Select License for Transfer";
                    btnOK.Text = "Transfer";
                    string keyid = string.Empty;
                    id = string.Empty;
                    if (dataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
                    {
                        foreach (DataGridViewRow row in dataGridView.SelectedRows)
                        {
                            var detail = KeysList[row.Index];
                            if (detail != null)
                            {
                                keyid = detail.KeyId;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(keyid))
                    {
                        MessageBox.Show("Please select one key to Transfer");
                        return ;
                    }

                    // The recipient XML picked here is read as text and passed with the key id to
                    // RehostKey; cancelling returns before anything is sent, leaving the dialog
                    // open.
                    var macidDlg = new OpenFileDialog()
                    {
                        InitialDirectory = Environment.CurrentDirectory,
                        Title = "Open the Recipient file",
                        FileName = "*.xml",
                        Filter = "MACID XML Files (*.xml)|*.xml|All files (*.*)|*.*"
                    };
                    string fileContent = string.Empty;
                    if (macidDlg.ShowDialog() == DialogResult.OK)
                    {
                        if (System.IO.File.Exists(macidDlg.FileName))
                        {
                            fileContent = System.IO.File.ReadAllText(macidDlg.FileName);
                        }
                    }
                    else
                        return;
                    LicenseAgent.OperationResult transferResult = LicenseLibraryProject.LicenseAgentLibrary.RehostKey(fileContent,keyid);
                    if (transferResult.Success)
                    {
                        object h2h = "";
                        // The h2h content comes from the operation's Output under the "h2h" key
                        // and is written out with ToString.
                        transferResult.Output.TryGetValue("h2h", out h2h);
                        string path2H2HFile = string.Empty;
                        using var saveDlg = new SaveFileDialog()
                        {
                            Title = " Save H2H File:",
                            Filter = "XML Files (*.xml)|*.xml",
                            FileName = keyid + "-h2h.xml"
                        };
                        // The key has already left this PC, so the h2h content is kept even if the
                        // save dialog is cancelled: it is then saved under the suggested name in the
                        // working folder, and the message says where.
                        if (saveDlg.ShowDialog() == DialogResult.OK)
                        {
                            path2H2HFile = saveDlg.FileName;
                        }
                        else
                        {
                            path2H2HFile = System.IO.Path.Combine(Environment.CurrentDirectory, keyid + "-h2h.xml");
                        }
                        System.IO.File.WriteAllText(path2H2HFile, h2h.ToString());
                        MessageBox.Show(path2H2HFile + " was successfully saved.\nCopy the h2h file to DESTINATION PC and follow step 3.");
                    }else{
                        MessageBox.Show("Transfer key failed." + transferResult.Error);
                    }
                    break;
            }
            // Reached after any completed action, whether it succeeded or failed; the early
            // returns for a missing selection or a cancelled file dialog keep the dialog open for
            // another try.
            Close();
        }

        private void TransferDlg_Load(object sender, EventArgs e)
        {
            updateList(KeyInfoList);
            switch (transferType)
            {
                case TransferTypes.Checkout:
                    this.Text = "Checkout a License from the Server";
                    btnOK.Text = "Checkout";
                    break;
                case TransferTypes.Return:
                    this.Text = "Return a checked-out License to Server";
                    btnOK.Text = "Return";
                    break;
                case TransferTypes.Rehost:
                    this.Text = "Select License for Transfer";
                    btnOK.Text = "Transfer";
                    break;
            }

        }

        /// <summary>
        /// Rebuilds KeysList in place from each source key's keyId and FeatureName;
        /// ResetBindings(false) is needed because List&lt;T&gt; raises no change events, and false
        /// says the column layout is unchanged.
        /// </summary>
        private void updateList(List<SentinelLDK.SimpleKeys> keys)
        {
            KeysList.Clear();
            foreach (var key in keys)
            {
                KeyInfo info = new KeyInfo();

                info.KeyId = key.keyId;
                info.ProductName = key.FeatureName;
                KeysList.Add(info);
                
            }
            keyBindingSource.ResetBindings(false);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView;
        private Button btnOK;
        private Button btnCancel;
        private BindingSource keyInfoBindingSource;
        private BindingSource keyBindingSource;

        /// <summary>
        /// Disposing components also disposes keyBindingSource, which InitializeComponent creates
        /// inside that container.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.dataGridView = new DataGridView();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.keyBindingSource = new BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            // No placeholder row for new entries: Mono's grid cannot bind columns while it exists.
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Location = new Point(43, 25);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersWidth = 51;
            this.dataGridView.RowTemplate.Height = 29;
            this.dataGridView.Size = new Size(624, 217);
            this.dataGridView.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(47, 277);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(163, 40);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(480, 277);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(176, 37);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // TransferDlg
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(734, 350);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dataGridView);
            this.Name = "TransferDlg";
            this.Text = "TransferDlg";
            this.Load += new EventHandler(this.TransferDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

    }
}

namespace LicenseManager.RehostDlg
{
    public class KeyInfo
    {
        [DisplayName("Key ID")]
        public string KeyId { get; set; } = string.Empty;
        [DisplayName("Product Name")]
        public string ProductName { get; set; } = string.Empty;
    }
}
