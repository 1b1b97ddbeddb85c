/*
 * Opens the main form once for each app mode and checks which tab pages it keeps, their order, the
 * icon width and the title. AP100US keeps all nine tabs, every other mode keeps exactly one, and
 * only SDDJAPI gets its own title.
 */
namespace LicenseManager.Tests
{
    public class LicenseManagerFormTests : AppTest
    {
        [Fact]
        public void OpensInEachModeWithItsTabsAndIcon()
        {
            var expected = new Dictionary<AppMode, string[]>
            {
                { AppMode.AP100US, new[] { "Standalone", "Update", "Network Client", "Offline Activation", "Transfer", "License Info", "Tools", "License Manager Info", "Machine(s)/Driver(s)" } },
                { AppMode.SDDJAPI, new[] { "Standalone" } },
                { AppMode.OFFLINE, new[] { "Offline Activation" } },
                { AppMode.TRANSFER, new[] { "Transfer" } },
                { AppMode.TOOLS, new[] { "Tools" } },
                { AppMode.INFO, new[] { "License Info" } },
            };
            foreach (var mode in expected)
            {
                // The mode is set before the form is constructed, and the assertions expect that
                // form's tabs to follow this mode.
                Context.AppMode = mode.Key;
                using (var form = new LicenseManagerForm())
                {
                    form.Show();
                    Application.DoEvents();

                    var tabs = Field<TabControl>(form, "mainTabControl").TabPages.Cast<TabPage>().Select(p => p.Text);
                    Assert.Equal(mode.Value, tabs);
                    Assert.Equal(16, form.Icon.Width);
                    Assert.Equal(mode.Key == AppMode.SDDJAPI ? "License Manager (SDDJAPI)" : "License Manager (AP100US)", form.Text);
                }
            }
        }
    }
}
