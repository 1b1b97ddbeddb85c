/*
 * Checks the diagnostics dialog's grid and the Context settings built on the app config. Each test
 * shows or sets something, then reads back grid cells, Context properties or raw appSettings
 * values through the AppTest helpers. The license service row is compared against a live service
 * check, while the other two rows have fixed expected statuses. The time test swaps the TZ
 * variable and clears cached zone data both before and after, so later tests see the original
 * zone.
 */
namespace LicenseManager.Tests
{
    public class DiagnosticsAndContextTests : AppTest
    {
        [Fact]
        public void DiagnosticsDlgFillsItsGridWithTheChecks()
        {
            using (var dlg = new DiagnosticsDlg())
            {
                // Show followed by DoEvents lets the dialog's load handlers run and fill the grid
                // before it is read.
                dlg.Show();
                Application.DoEvents();

                var grid = Field<DataGridView>(dlg, "dataGridView1");
                // Each row is flattened to Item|Status|Description, so one equality check covers
                // row order, row count and every cell.
                var rows = grid.Rows.Cast<DataGridViewRow>()
                    .Select(r => $"{r.Cells["Item"].Value}|{r.Cells["Status"].Value}|{r.Cells["Description"].Value}");
                // No vendor library is installed and the activation host is out of reach here.
                string service = LicenseLibraryProject.LicenseHelper.IsServiceRunning() ? "OK" : "No";
                Assert.Equal(new[]
                {
                    $"License Service|{service}|Check if HASPLMS service is running.",
                    "Vendor LIB|No|Check if Sentinel Vendor LIB is installed.",
                    "Activation URL|No|Check if https://ems.vendor.example URL is reachable.",
                }, rows);
            }
        }

        [Fact]
        public void InitializeReadsTheShippedConfigAndSettersWriteItBack()
        {
            // These values are read before any setter runs, so they come straight from the config
            // shipped with the tests.
            Assert.Equal("http://127.0.0.1:8000/{customer_id}.zip", Context.DownloadByCustomerIdFormat);
            Assert.Equal("http://127.0.0.1:8080", LicenseAgent.Config.Current.EmsServerUrl);

            // UseNetworkLicense is set twice, so false is the value that must survive; Initialize
            // then reloads Context from the config, which shows the setters wrote through.
            Context.UseNetworkLicense = true;
            Context.NetworkLicenseHost = "localhost";
            Context.CheckoutDays = 7;
            Context.UseNetworkLicense = false;
            Context.Initialize();

            Assert.Equal(new[] { "False", "localhost", "7" }, new[] { AppSetting("useNetworkLicense"), AppSetting("networkLicenseHost"), AppSetting("checkoutDays") });
            Assert.False(Context.UseNetworkLicense);
            Assert.Equal("localhost", Context.NetworkLicenseHost);
            Assert.Equal(7, Context.CheckoutDays);
        }

        [Fact]
        public void CheckoutDaysBelowOneLeaveTheConfigAlone()
        {
            // Zero is below one; afterwards the property and the stored setting are both expected
            // to read 1.
            Context.CheckoutDays = 0;

            Assert.Equal(1, Context.CheckoutDays);
            Assert.Equal("1", AppSetting("checkoutDays"));
        }

        [Fact]
        public void UnixTimeInSummerIsShownWithTheSummerOffset()
        {
            // TZ is saved so the finally block can restore it, including when it was unset and so
            // comes back as null.
            string oldZone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            // Clearing the cache makes the local zone be read again from the new TZ value.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 2024-07-01 00:00 UTC is 02:00 in Berlin's summer time (01:00 with 1970's offset).
                Assert.Equal(new DateTime(2024, 7, 1, 2, 0, 0), Utility.ConvertUnixEpochTime(1719792000));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", oldZone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void UnknownAppModeFallsBackToAP100US()
        {
            // The exact name INFO maps to its mode, while lowercase info is treated as unknown and
            // yields AP100US.
            SetAppSetting("appMode", "INFO");
            Assert.Equal(AppMode.INFO, Context.AppMode);

            SetAppSetting("appMode", "info");
            Assert.Equal(AppMode.AP100US, Context.AppMode);
        }
    }
}
