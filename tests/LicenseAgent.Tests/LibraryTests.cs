/*
 * Calls the static library classes directly and pins down their results on a machine where the
 * licensing runtime is not ready, the licence server can't be reached and the admin interface
 * refuses. Each call returns an OperationResult with Success, Error and ErrorCode, and with Input
 * and Output dictionaries. Most checks also confirm that the argument is echoed in Input when the
 * job fails, so callers can tell which request failed. LicenseHelperTests expects a machine that
 * has the service running but not the vendor library.
 */
using LicenseLibraryProject;
using Xunit;

namespace LicenseAgent.Tests
{
    public class LicenseAgentLibraryTests
    {
        [Fact]
        public void Activation_StopsAtTheRuntimeCheck()
        {
            OperationResult online = LicenseAgentLibrary.ActivateLicenseByProductKey("PK-1");
            OperationResult offline = LicenseAgentLibrary.ActivateLicenseByProductKeyOFFline("PK-2", "<hasp_info/>");

            // Each tuple compares three fields in one assertion. The product key comes back as the
            // same string that was passed in, even though activation failed with code 6.
            Assert.Equal((false, 6, "PK-1"), (online.Success, online.ErrorCode, online.Input["ProductKey"]));
            Assert.Equal((false, 6, "PK-2"), (offline.Success, offline.ErrorCode, offline.Input["ProductKey"]));
            // This confirms the condition behind both failures: the runtime reports itself as not
            // ready.
            Assert.False(LicenseAgentLibrary.IsSystemReady());
        }

        [Fact]
        public void LicenceQueriesAndUpdates_NeedAReadyRuntime()
        {
            // These three calls share one message when the runtime is not ready.
            // GetNetworkLicenseData reports the same no-licence message as the NetworkLicenses
            // command.
            Assert.Equal("System is not ready.", LicenseAgentLibrary.Validate(57, "").Error);
            Assert.Equal("System is not ready.", LicenseAgentLibrary.GetLicenseInfoFromLDK("127.0.0.1").Error);
            Assert.Equal("System is not ready.", LicenseAgentLibrary.UpdateLicense("license.v2c").Error);
            Assert.Equal("No licenses found.", LicenseAgentLibrary.GetNetworkLicenseData().Error);
        }

        [Fact]
        public void EntitlementJobs_NeedTheLicenceServer()
        {
            OperationResult keys = LicenseAgentLibrary.GetProductKeysWithEntitlementID("EID-1");
            // Every call to the licence server reports the same "Internet error" text, and the
            // entitlement id is still echoed under "EID".
            Assert.Equal((false, "Internet error", "EID-1"), (keys.Success, keys.Error, keys.Input["EID"]));
            Assert.Equal("Internet error", LicenseAgentLibrary.ActivateLicensesForEntitlement("EID-1").Error);

            OperationResult update = LicenseAgentLibrary.RetrieveLicenseUpdatesFromEMS("PK-1", "123");
            Assert.False(update.Success);
            Assert.Equal("Internet error", update.Error);
        }

        [Fact]
        public void Transfers_ReportTheRefusedTransfer()
        {
            OperationResult recipient = LicenseAgentLibrary.GetRecipientFile();
            Assert.False(recipient.Success);
            // On failure the output holds an empty string under RecipientFile; the key is not
            // simply missing.
            Assert.Equal("", recipient.Output["RecipientFile"]);

            OperationResult rehost = LicenseAgentLibrary.RehostKey("<recipient/>", "123");
            Assert.False(rehost.Success);
            Assert.Equal("123", rehost.Input["rehostKeyId"]);
            // Only the presence of the key is checked, because its value depends on how the
            // transfer was refused.
            Assert.True(rehost.Output.ContainsKey("transferStatus"));

            OperationResult returned = LicenseAgentLibrary.ReturnKey("123");
            Assert.Equal((false, "123"), (returned.Success, returned.Input["returnedKeyID"]));

            OperationResult checkout = LicenseAgentLibrary.CheckoutKey("127.0.0.1", "7", 3);
            Assert.False(checkout.Success);
            Assert.Equal("", checkout.Input["Recipient"]);
            // Assert.Equal compares the boxed values, so the duration must be stored as an int;
            // the string "3" would not match.
            Assert.Equal(3, checkout.Input["CheckoutDuration"]);
        }

        [Fact]
        public void GetFingerPrint_HasNoOutputWithoutTheRuntime()
        {
            OperationResult result = LicenseAgentLibrary.GetFingerPrint();

            Assert.False(result.Success);
            // This call leaves Output null instead of empty, unlike most other results, so callers
            // must check for null before they index it.
            Assert.Null(result.Output);
        }
    }

    public class LicenseAdminAgentLibraryTests
    {
        [Fact]
        public void AdminJobs_FailWhenTheAdminInterfaceRefuses()
        {
            // The call fails both with an empty host and with a named one.
            Assert.False(LicenseAdminAgentLibrary.EstablishWithManager("").Success);
            Assert.False(LicenseAdminAgentLibrary.EstablishWithManager("127.0.0.1").Success);

            Assert.False(LicenseAdminAgentLibrary.ConfigureAdminServer(true, 5).Success);
            OperationResult configure = LicenseAdminAgentLibrary.ConfigureAdmin("127.0.0.1");
            Assert.False(configure.Success);
            // ConfigureAdmin puts the manager's error under "LM Error" even when it fails.
            Assert.True(configure.Output.ContainsKey("LM Error"));
            Assert.False(LicenseAdminAgentLibrary.GetAdminSettings().Success);
            Assert.False(LicenseAdminAgentLibrary.GetAllSessions().Success);
            Assert.False(LicenseAdminAgentLibrary.GetAllKeysInfo().Success);
            Assert.False(LicenseAdminAgentLibrary.GetDetachableProducts().Success);

            OperationResult terminate = LicenseAdminAgentLibrary.TerminateConnectedSession("1");
            Assert.False(terminate.Success);
            // Output["AdminStatus"] holds the admin status value, so a refusal shows up as
            // anything other than StatusOk.
            Assert.NotEqual(SafeNet.Sentinel.AdminStatus.StatusOk, terminate.Output["AdminStatus"]);
        }
    }

    public class LicenseHelperTests
    {
        [Fact]
        public void ServiceAndVendorLibraryChecks()
        {
            // These results depend on the machine: the service must be running and the vendor
            // library must be absent.
            Assert.True(LicenseHelper.IsServiceRunning());
            Assert.False(LicenseHelper.IsVendorLibInstalled());
            Assert.False(LicenseHelper.InstallVendorLib());
            Assert.False(LicenseHelper.TestServerUrl());
            // A failed restart throws an exception; it does not return false like the other
            // helpers.
            Assert.ThrowsAny<Exception>(() => LicenseHelper.RestartHASPLMS());
        }
    }
}
