/*
 * Lets the user choose default machine, material and tool inventory files, stored in a setup file
 * of fixed-length records. The constructor finds that file through the installation settings and
 * loads the three paths into read-only text boxes. When no file is found, it disables the three
 * browse buttons instead. Each browse button opens a file dialog that starts in the folder of the
 * current path or, when the box is empty, in a configured default folder. The page raises
 * ProcessFinished as soon as it loads. OnApply, called when the wizard leaves the page, writes the
 * three paths back in the same record order.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LicenseManager.SuppDownload
{
    public partial class SetDefaultPage : UserControl, ISuppWizardPage
    {
        private readonly SuppWizardHelper _helper;
        private readonly string _rootOfAP100US;
        private readonly string _setupFilePath;
        private readonly bool _setupFileFound;

        public event EventHandler ProcessFinished;

        /// <summary>
        /// The two readonly path fields can only be filled here, through the out arguments.
        /// Disabling the buttons when no setup file exists also keeps their handlers, which read
        /// the root folder, from running.
        /// </summary>
        public SetDefaultPage(SuppWizardHelper helper)
        {
            InitializeComponent();
            _helper = helper;
            _setupFileFound = TryGetSetupFilePath(out _rootOfAP100US, out _setupFilePath);
            if (_setupFileFound)
            {
                GetDefaultSettings();
            }
            buttonMachine.Enabled = _setupFileFound;
            buttonMaterial.Enabled = _setupFileFound;
            buttonToolInv.Enabled = _setupFileFound;
        }

        public string ApplyButtonText { get { return "Next >"; } }

        public bool IsCancellable { get { return false; } }

        /// <summary>
        /// The wizard calls this when moving off the page and ignores the result; without a setup
        /// file nothing is written.
        /// </summary>
        public bool OnApply()
        {
            if (_setupFileFound)
            {
                SaveDefaultSetting();
            }
            return true;
        }

        public void OnCancel()
        {
        }

        private void buttonMachine_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "Machine File(*.mac)|*.mac" })
            {
                // An empty box means no usable default was loaded, so the dialog starts in the
                // configured machine folder with *.mac as the name pattern. Otherwise it starts in
                // the current file's folder, e.g. C:\m\a.mac gives C:\m.
                if (string.IsNullOrEmpty(this.textBoxMachine.Text))
                {
                    openFileDialog.InitialDirectory = Utility.GetConfigValueOfAP100US(_rootOfAP100US, "MSF_DEFAULT_MACHINE_PATH");
                    openFileDialog.FileName = "*.mac";
                }
                else
                {
                    openFileDialog.InitialDirectory = new DirectoryInfo(this.textBoxMachine.Text).Parent.FullName;
                    openFileDialog.FileName = this.textBoxMachine.Text;
                }

                // Cancelling the dialog leaves the previous path unchanged. The box is read-only,
                // so this dialog and the loaded defaults are its only sources.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxMachine.Text = openFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Same flow as the machine button, with *.mat files and the configured material folder.
        /// </summary>
        private void buttonMaterial_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "Material File(*.mat)|*.mat" })
            {
                if (string.IsNullOrEmpty(this.textBoxMaterial.Text))
                {
                    openFileDialog.InitialDirectory = Utility.GetConfigValueOfAP100US(_rootOfAP100US, "MSF_DEFAULT_MATERIAL_PATH");
                    openFileDialog.FileName = "*.mat";
                }
                else
                {
                    openFileDialog.InitialDirectory = new DirectoryInfo(this.textBoxMaterial.Text).Parent.FullName;
                    openFileDialog.FileName = this.textBoxMaterial.Text;
                }

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxMaterial.Text = openFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Same flow again, for *.inv files and the configured tool inventory folder.
        /// </summary>
        private void buttonToolInv_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "Tool Inventory File(*.inv)|*.inv" })
            {
                if (string.IsNullOrEmpty(this.textBoxToolInv.Text))
                {
                    openFileDialog.InitialDirectory = Utility.GetConfigValueOfAP100US(_rootOfAP100US, "MSF_DEFAULT_TOOL_INVENTORY_PATH");
                    openFileDialog.FileName = "*.inv";
                }
                else
                {
                    openFileDialog.InitialDirectory = new DirectoryInfo(this.textBoxToolInv.Text).Parent.FullName;
                    openFileDialog.FileName = this.textBoxToolInv.Text;
                }

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxToolInv.Text = openFileDialog.FileName;
                }
            }
        }
        /// <summary>
        /// The setup file holds three fixed 260-byte ANSI records in this order: tool inventory,
        /// machine, material. Each record is cut at its first NUL and trimmed, and it is kept only
        /// if it names an existing file. For example, "C:\a.mac" followed by 252 zero bytes yields
        /// "C:\a.mac".
        /// </summary>
        private void GetDefaultSettings()
        {
            const int pathLength = 260;
            var buffer = new byte[pathLength];
            using (Stream inputStream = File.OpenRead(_setupFilePath))
            {
                inputStream.Read(buffer, 0, buffer.Length);
                // An all-NUL record gives an empty string, and since File.Exists returns false for
                // it, the box is left empty.
                string defaultValue = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0].Trim();
                this.textBoxToolInv.Text = (File.Exists(defaultValue) ? defaultValue : string.Empty);

                inputStream.Read(buffer, 0, buffer.Length);
                defaultValue = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0].Trim();
                this.textBoxMachine.Text = (File.Exists(defaultValue) ? defaultValue : string.Empty);

                inputStream.Read(buffer, 0, buffer.Length);
                defaultValue = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0].Trim();
                this.textBoxMaterial.Text = (File.Exists(defaultValue) ? defaultValue : string.Empty);
            }
        }

        /// <summary>
        /// Writes the three records in the order GetDefaultSettings reads them: tool inventory,
        /// machine, material. Each is padded with NULs to 260 bytes, so the file is 780 bytes. For
        /// example, an 8-byte path is written as 8 bytes plus 252 NULs. An empty box is written as
        /// 260 NULs, which reads back as empty.
        /// </summary>
        private void SaveDefaultSetting()
        {
            const byte padding = 0x00;
            const int pathLength = 260;
            var buffer = new byte[pathLength];
            for (int i = 0; i < buffer.Length; i++) buffer[i] = padding;

            // FileMode.Create replaces the whole file, so all three records are rewritten every
            // time.
            using (Stream outputStream = File.Open(_setupFilePath, FileMode.Create))
            {
                var inputBuffer = System.Text.Encoding.Default.GetBytes(this.textBoxToolInv.Text);
                // A path that does not fit its record with a closing NUL is written empty, so the
                // later records keep their places.
                if (inputBuffer.Length >= buffer.Length)
                {
                    inputBuffer = new byte[0];
                }
                outputStream.Write(inputBuffer, 0, inputBuffer.Length);
                if (inputBuffer.Length < buffer.Length)
                {
                    outputStream.Write(buffer, 0, buffer.Length - inputBuffer.Length);
                }

                inputBuffer = System.Text.Encoding.Default.GetBytes(this.textBoxMachine.Text);
                if (inputBuffer.Length >= buffer.Length)
                {
                    inputBuffer = new byte[0];
                }
                outputStream.Write(inputBuffer, 0, inputBuffer.Length);
                if (inputBuffer.Length < buffer.Length)
                {
                    outputStream.Write(buffer, 0, buffer.Length - inputBuffer.Length);
                }

                inputBuffer = System.Text.Encoding.Default.GetBytes(this.textBoxMaterial.Text);
                if (inputBuffer.Length >= buffer.Length)
                {
                    inputBuffer = new byte[0];
                }
                outputStream.Write(inputBuffer, 0, inputBuffer.Length);
                if (inputBuffer.Length < buffer.Length)
                {
                    outputStream.Write(buffer, 0, buffer.Length - inputBuffer.Length);
                }
            }
        }

        /// <summary>
        /// Looks for DEFNEW.FLS first in the folder configured as MSF_DEFAULT_SETUP_PATH, then in
        /// the Parm folder under the root. Returns false with an empty setup path when the root is
        /// not found or neither file exists; the root value is then whatever Utility set.
        /// </summary>
        private static bool TryGetSetupFilePath(out string rootOfAP100US, out string setupFilePath)
        {
            if (Utility.TryGetRootOfAP100US(out rootOfAP100US))
            {
                string setupFileFolder = Utility.GetConfigValueOfAP100US(rootOfAP100US, "MSF_DEFAULT_SETUP_PATH");
                setupFilePath = Path.Combine(setupFileFolder, @"DEFNEW.FLS");
                if (File.Exists(setupFilePath))
                {
                    return true;
                }

                setupFilePath = Path.Combine(rootOfAP100US, @"Parm//DEFNEW.FLS");
                if (File.Exists(setupFilePath))
                {
                    return true;
                }
            }

            setupFilePath = string.Empty;
            return false;
        }

        /// <summary>
        /// Nothing on this page has to finish first, so the wizard's Next button is enabled as soon
        /// as the page loads.
        /// </summary>
        private void SetDefaultPage_Load(object sender, EventArgs e)
        {
            ProcessFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
