/*
 * Exercises the tabs and the transfer dialog with no licence runtime or server answering. Each
 * test shows a control, sets its private fields, clicks buttons inside AnsweringModals and
 * compares the messages collected. The network client tests also check how License.ini under a
 * fresh root and the stored app settings look after Apply.
 */
using LicenseManager.Controls;
using LicenseManager.RehostDlg;
using SentinelLDK;
using LicenseManager.Tabs;

namespace LicenseManager.Tests
{
    public class TabTests : AppTest
    {
        [Fact]
        public void UpdateTabAsksTheLibraryForTheEnteredKeyAndShowsItsFailure()
        {
            var tab = Shown(new UpdateTab());
            // The key is padded with spaces but still reaches the lookup, unlike the blank-key
            // case in the next test.
            Field<TextBox>(tab, "productKeyTextBox").Text = "  PK-0001  ";

            var messages = AnsweringModals(() => Field<Button>(tab, "updateButton").PerformClick());

            // No licence runtime answers here: the key is looked up as an entitlement, which needs
            // the internet, so that lookup's error is the one shown.
            Assert.Equal(new[] { "Update Failed: Internet error" }, messages);
        }

        [Fact]
        public void UpdateTabAsksForAKeyWhenTheBoxIsBlank()
        {
            var tab = Shown(new UpdateTab());
            // A box holding only whitespace counts as blank.
            Field<TextBox>(tab, "productKeyTextBox").Text = "   ";

            var messages = AnsweringModals(() => Field<Button>(tab, "updateButton").PerformClick());

            Assert.Equal(new[] { "Please input the product key." }, messages);
        }

        [Fact]
        public void TransferTabStepsCallTheLibraryAndShowWhatItRefused()
        {
            var tab = Shown(new TransferTab());
            string h2h = Path.Combine(WorkDir, "key-h2h.xml");
            File.WriteAllText(h2h, "<h2h/>");

            var messages = AnsweringModals(() =>
            {
                // The three steps run in one call, and each is expected to fail with its own
                // message, in this order.
                Field<Button>(tab, "saveButton").PerformClick();
                Field<Button>(tab, "transferButton").PerformClick();
                Field<Button>(tab, "applyButton").PerformClick();
            }, h2h);

            Assert.Equal(new[]
            {
                "Cannot get the recipient file of this PC.",
                "No keys can be transferred.",
                "Transfer Failed: System is not ready.",
            }, messages);
        }

        [Fact]
        public void TransferDialogRehostsTheSelectedKeyForTheChosenRecipientFile()
        {
            string recipient = Path.Combine(WorkDir, "recipient.xml");
            File.WriteAllText(recipient, "<recipient/>");
            // Two keys are listed; the grid must show them in this order as id|name.
            var keys = new List<SimpleKeys> { new SimpleKeys("111", "Product A"), new SimpleKeys("222", "Product B") };
            var dlg = new TransferDlg(TransferDlg.TransferTypes.Rehost, keys);
            dlg.Show();
            Application.DoEvents();
            var grid = Field<DataGridView>(dlg, "dataGridView");
            Assert.Equal(new[] { "111|Product A", "222|Product B" }, grid.Rows.Cast<DataGridViewRow>().Select(r => $"{r.Cells[0].Value}|{r.Cells[1].Value}"));
            // Only the second row, key 222, stays selected when OK is pressed.
            grid.ClearSelection();
            grid.Rows[1].Selected = true;

            // The recipient path is passed along with the click; the rehost fails, and the dialog
            // is still expected to close.
            var messages = AnsweringModals(() => Field<Button>(dlg, "btnOK").PerformClick(), recipient);

            Assert.Equal(new[] { "Transfer key failed." }, messages);
            Assert.False(dlg.Visible);
        }

        [Fact]
        public void MachineDriverTabListsTheDrivesToImportFrom()
        {
            var tab = Shown(new FilesDownload());

            // GetLogicalDrives returns roots such as C:\, and the combo must list them in the same
            // order without the trailing backslash, as C:.
            Assert.Equal(Environment.GetLogicalDrives().Select(d => d.TrimEnd('\\')), Field<ComboBox>(tab, "comboBoxDrive").Items.Cast<string>());
        }

        [Fact]
        public void NetworkClientApplyWithoutNetworkWritesLocalLicenseIniAndConfig()
        {
            string root = MakeRoot();
            // The existing file names another server and also holds a Language key, so the test
            // can see the scope replaced, License Type added as 1 and the unrelated key kept.
            File.WriteAllText(Path.Combine(root, "Parm", "License.ini"), "[Setting]\r\nLicense Scope=old-server\r\nLanguage=en\r\n");
            var tab = Shown(new NetworkClientTab());
            // The network box is left unchecked, so Apply is expected to show no message and store
            // useNetworkLicense as False.
            Field<IPv4AddressTextBox>(tab, "iPv4AddressTextBox").Text = "localhost";

            var messages = AnsweringModals(() => Field<Button>(tab, "applyButton").PerformClick());

            Assert.Empty(messages);
            var ini = new LicenseIni(Path.Combine(root, "Parm\\License.ini"));
            Assert.Equal("localhost", ini.ReadIniValue("Setting", "License Scope", ""));
            Assert.Equal("1", ini.ReadIniValue("Setting", "License Type", ""));
            Assert.Equal("en", ini.ReadIniValue("Setting", "Language", ""));
            Assert.Equal("False", AppSetting("useNetworkLicense"));
            Assert.Equal("localhost", AppSetting("networkLicenseHost"));
        }

        [Fact]
        public void NetworkClientApplyRefusedByTheServerShowsItsErrorAndLeavesLicenseIni()
        {
            string root = MakeRoot();
            string iniText = "[Setting]\r\nLicense Scope=localhost\r\nLicense Type=1\r\n";
            File.WriteAllText(Path.Combine(root, "Parm", "License.ini"), iniText);
            var tab = Shown(new NetworkClientTab());
            // Checking the box makes Apply contact 127.0.0.1. The error is shown and License.ini
            // stays exactly as written, yet useNetworkLicense is still stored as True.
            Field<CheckBox>(tab, "useNetworkCheckbox").Checked = true;
            Field<IPv4AddressTextBox>(tab, "iPv4AddressTextBox").Text = "127.0.0.1";

            var messages = AnsweringModals(() => Field<Button>(tab, "applyButton").PerformClick());

            Assert.Equal(new[] { "LicenseManagerNotAvailable" }, messages);
            Assert.Equal(iniText, File.ReadAllText(Path.Combine(root, "Parm", "License.ini")));
            Assert.Equal("True", AppSetting("useNetworkLicense"));
        }
    }
}
