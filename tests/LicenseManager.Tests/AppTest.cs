using System.Configuration;
using System.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicenseManager.Tests
{
    /// <summary>
    /// Each test runs in a fresh working directory holding a copy of LicenseManager.exe.config,
    /// which Context reads from there. The AP100US root that Utility looks for is the folder the
    /// assemblies run from; MakeRoot sets it up and Dispose removes it again.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string WorkDir;
        private readonly string _oldDir = Environment.CurrentDirectory;
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        protected AppTest()
        {
            WorkDir = Path.Combine(Path.GetTempPath(), "lm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
            File.Copy(Path.Combine(BaseDir, "LicenseManager.exe.config"), Path.Combine(WorkDir, "LicenseManager.exe.config"));
            Environment.CurrentDirectory = WorkDir;
            Context.Initialize();
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Environment.CurrentDirectory = _oldDir;
            File.Delete(Path.Combine(BaseDir, "cadcam_res.dll"));
            foreach (string folder in new[] { "Parm", "Manual" })
            {
                if (Directory.Exists(Path.Combine(BaseDir, folder)))
                    Directory.Delete(Path.Combine(BaseDir, folder), true);
            }
            Directory.Delete(WorkDir, true);
        }

        /// <summary>
        /// Makes the AP100US root with Parm/win.ini holding the given [FabriCAM] lines, and returns
        /// the root.
        /// </summary>
        protected static string MakeRoot(params string[] fabriCamLines)
        {
            File.WriteAllText(Path.Combine(BaseDir, "cadcam_res.dll"), "");
            Directory.CreateDirectory(Path.Combine(BaseDir, "Parm"));
            File.WriteAllLines(Path.Combine(BaseDir, "Parm", "win.ini"), new[] { "[FabriCAM]" }.Concat(fabriCamLines));
            return BaseDir.TrimEnd('/');
        }

        protected static string AppSetting(string key)
        {
            return OpenConfig().AppSettings.Settings[key].Value;
        }

        /// <summary>
        /// Changes one setting of the working directory's config and reads the config again.
        /// </summary>
        protected static void SetAppSetting(string key, string value)
        {
            Configuration config = OpenConfig();
            config.AppSettings.Settings[key].Value = value;
            config.Save(ConfigurationSaveMode.Modified);
            Context.Initialize();
        }

        private static Configuration OpenConfig()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = "LicenseManager.exe.config" };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        protected static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Shows the control in a form, as a tab page would, so its Load runs and its buttons click.
        /// </summary>
        protected static T Shown<T>(T control) where T : Control
        {
            var form = new Form { Size = new Size(700, 450) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Runs action while a timer answers the modal windows it opens: message boxes are recorded
        /// and closed, and a file dialog gets fileToChoose, or is closed when there is none.
        /// </summary>
        protected static List<string> AnsweringModals(Action action, string fileToChoose = null)
        {
            var messages = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add(Field<string>(form, "msgbox_text"));
                        form.Close();
                    }
                    else if (fileToChoose != null && form.GetType().Name == "DialogForm")
                    {
                        var dialog = Field<FileDialog>(form, "owner");
                        Field<ComboBox>(dialog, "fileNameComboBox").Text = fileToChoose;
                        Field<Button>(dialog, "openSaveButton").PerformClick();
                    }
                    else
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }
    }
}
