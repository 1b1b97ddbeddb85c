/*
 * Feeds hand-written XML strings to the response parsers and the runtime info readers. Each test
 * checks both the values that are found and what comes back when an element is missing or the
 * input is not XML. Activation, GetEntitlement and LicenseUpdate parse server responses into out
 * parameters and return a code or flag. HaspExtension, XmlExtension and
 * RedirectActivationDataExtension read the runtime's info XML. WorkingDirectoryTests moves each
 * test into a new temporary directory, so the relative files that KeyIDTable, SaveTo and GetConfig
 * use don't leak between tests. Dispose restores the old directory but does not delete the
 * temporary one.
 */
using SentinelLDK;
using Xunit;

namespace LicenseAgent.Tests
{
    public class EmsResponseTests
    {
        [Fact]
        public void ActivationError_ReadsCodeAndDescription()
        {
            // The code is returned only when a single errorCode and a description are both
            // present; the description comes back through the out parameter.
            Assert.Equal(831, Activation.GetErrorInfoFromActivationResponse("<error><errorCode>831</errorCode><description>Key used</description></error>", out string description));
            Assert.Equal("Key used", description);
            // If there is no description, or there are two errorCode elements, the result is 0,
            // even though a code is present.
            Assert.Equal(0, Activation.GetErrorInfoFromActivationResponse("<error><errorCode>831</errorCode></error>", out description));
            Assert.Equal(0, Activation.GetErrorInfoFromActivationResponse("<error><errorCode>1</errorCode><errorCode>2</errorCode><description>d</description></error>", out description));
            // Input that is not XML returns 0 and an empty description; no exception is thrown.
            Assert.Equal(0, Activation.GetErrorInfoFromActivationResponse("not xml", out description));
            Assert.Equal("", description);
        }

        [Fact]
        public void ProductKeys_AreReadFromTheEntitlement()
        {
            var operation = new GetEntitlement("EID-1");
            // The middle productKey has no pkId, so it is skipped, not added as null.
            string response = "<entitlement><productKeys><productKey><pkId>A</pkId></productKey><productKey/><productKey><pkId>B</pkId></productKey></productKeys></entitlement>";

            // The return value is a success flag, not a count: two keys are found and it returns
            // 1.
            Assert.Equal(1, operation.GetPKsFromResponseContent(response, out List<string> keys));
            Assert.Equal(new[] { "A", "B" }, keys);
            Assert.Equal(0, operation.GetPKsFromResponseContent("<entitlement/>", out keys));
            // Malformed XML returns 0 and leaves an empty list, not null, so callers can enumerate
            // it safely.
            Assert.Equal(0, operation.GetPKsFromResponseContent("<", out keys));
            Assert.Empty(keys);
        }

        [Fact]
        public void UpdateResponses()
        {
            var operation = new LicenseUpdate("PK-1");

            Assert.True(operation.ParseUpdateResponseContent("<activations><activation><licenseKeys><licenseKey><key>V2C</key></licenseKey></licenseKeys></activation></activations>", out string v2c));
            Assert.Equal("V2C", v2c);
            // A response without a key element returns false, and so does one without the
            // activations wrapper.
            Assert.False(operation.ParseUpdateResponseContent("<activations><activation><licenseKeys/></activation></activations>", out v2c));
            Assert.False(operation.ParseUpdateResponseContent("<activation/>", out v2c));

            string search = "<activations><activation><groupActivationId>G1</groupActivationId><aId>A1</aId></activation><activation><aId>A2</aId></activation></activations>";
            // The result is 1 for two activations, so it works as a flag. Each activation gives
            // one entry, and GroupActivationID is null where that element is absent.
            Assert.Equal(1, operation.ParseSearchActivationResponseContent(search, out var infos));
            Assert.Equal(new[] { "G1", null }, infos.Select(i => i.GroupActivationID));
            Assert.Equal(new[] { "A1", "A2" }, infos.Select(i => i.aId));
            Assert.Equal(0, operation.ParseSearchActivationResponseContent("<activation/>", out infos));

            // The key is escaped twice. XML parsing removes one level and the parser decodes the
            // other, which yields "<v2c/>". The key id is the file name without ".v2c".
            string get = "<activation><licenseKeys><licenseKey><key>&amp;lt;v2c/&amp;gt;</key><keyFileName>12345.v2c</keyFileName></licenseKey></licenseKeys></activation>";
            Assert.Equal(1, operation.ParseGetActivationResponseContent(get, out string c2v, out string keyId));
            Assert.Equal(("<v2c/>", "12345"), (c2v, keyId));
            // Without a key and without the ".v2c" name, both values come back empty, yet the
            // result is still 1.
            Assert.Equal(1, operation.ParseGetActivationResponseContent("<activation><licenseKeys><licenseKey><keyFileName>12345</keyFileName></licenseKey></licenseKeys></activation>", out c2v, out keyId));
            Assert.Equal(("", ""), (c2v, keyId));
            // A response with no licenseKeys element returns 0.
            Assert.Equal(0, operation.ParseGetActivationResponseContent("<activation/>", out c2v, out keyId));
        }
    }

    public class SentinelLdkTests
    {
        [Fact]
        public void HaspInfoReaders()
        {
            Assert.Equal("987", HaspExtension.GetHaspId("<hasp_info><keyspec><hasp><haspid>987</haspid></hasp></keyspec></hasp_info>"));
            // A missing haspid gives an empty string.
            Assert.Equal("", HaspExtension.GetHaspId("<hasp_info><keyspec/></hasp_info>"));
            Assert.Equal("654", HaspExtension.GetKeyId("<hasp_info><haspscope><vendor><hasp id=\"654\"/></vendor></haspscope></hasp_info>"));
            // The fallbacks differ: a hasp element without an id attribute gives null, while a
            // missing haspscope gives "".
            Assert.Null(HaspExtension.GetKeyId("<hasp_info><haspscope><vendor><hasp/></vendor></haspscope></hasp_info>"));
            Assert.Equal("", HaspExtension.GetKeyId("<hasp_info/>"));

            // Type comes from the inner license element. The non-numeric time_start becomes 0 and
            // no exception is thrown.
            LicenseProperties license = HaspExtension.GetLicenseProperties("<hasp_info><feature><license><license>timed</license><exp_date>10</exp_date><time_start>x</time_start><total_time>30</total_time></license></feature></hasp_info>");
            Assert.Equal(("timed", 10, 0, 30), (license.Type, license.ExpirationDate, license.TimeStart, license.TotalTime));
            // A feature without a license element gives null, not default properties.
            Assert.Null(HaspExtension.GetLicenseProperties("<hasp_info><feature/></hasp_info>"));

            // This key is escaped only once, unlike the one in the LicenseUpdate test, and still
            // comes out as "<v2c/>".
            Assert.Equal("<v2c/>", HaspExtension.GetActivationString("<activations><activation><licenseKeys><licenseKey><key>&lt;v2c/&gt;</key></licenseKey></licenseKeys></activation></activations>"));
            Assert.Equal("", HaspExtension.GetActivationString("<activations/>"));
            // With no runtime present, GetLicenses returns null for the local scope.
            Assert.Null(HaspExtension.GetLicenses(new LicenseScopeLocal()));
        }

        [Fact]
        public void FeatureCollection_ReadsFeaturesAndTheirLicence()
        {
            var features = XmlExtension.Parse<FeatureCollection>("<hasp_info><feature id=\"5\"><license><license_type>expiration</license_type><exp_date>99</exp_date></license></feature><feature id=\"6\"/></hasp_info>");

            // The id attributes are read as ints, and feature 6 is kept even though it has no
            // license element.
            Assert.Equal(new[] { 5, 6 }, features.Items.Select(f => f.id));
            Assert.Equal(("expiration", "99"), (features.Items[0].license.license_type, features.Items[0].license.exp_date));
        }

        [Fact]
        public void RedirectActivationData_TakesTheFirstFingerprintOfEachMode()
        {
            // There are two admin-mode fingerprints, and only the first one's text and crc are
            // kept. Each mode is filled from the first element of its type.
            string xml = "<hasp_info><host_fingerprint type=\"SL-AdminMode\" crc=\"11\">ADMIN</host_fingerprint><host_fingerprint type=\"SL-AdminMode\" crc=\"12\">SECOND</host_fingerprint><host_fingerprint type=\"SL-UserMode\" crc=\"21\">USER</host_fingerprint></hasp_info>";

            RedirectActivationData data = RedirectActivationDataExtension.Parse(xml, "PK-1");
            Assert.Equal(("PK-1", "ADMIN", "11", "USER", "21"), (data.pkId, data.SLAdminModeHFPrint, data.SLAdminModeCRC, data.SLUserModeHFPrint, data.SLUserModeCRC));

            data = RedirectActivationDataExtension.Parse("<hasp_info><host_fingerprint type=\"SL-UserMode\" crc=\"21\">USER</host_fingerprint></hasp_info>", "PK-2");
            // When no admin-mode fingerprint exists, its field stays null and the user-mode fields
            // are still filled.
            Assert.Null(data.SLAdminModeHFPrint);
            Assert.Equal("USER", data.SLUserModeHFPrint);
        }

        [Fact]
        public void LicenseType_IgnoresCaseAndMapsOthersToUnknown()
        {
            // The type is matched without regard to case, and an empty type maps to Unknown.
            Assert.Equal(LicenseProperties.LicenseTypes.Perpetual, new LicenseProperties { Type = "PERPETUAL" }.GetLicenseType());
            Assert.Equal(LicenseProperties.LicenseTypes.Expiration, new LicenseProperties { Type = "Expiration" }.GetLicenseType());
            Assert.Equal(LicenseProperties.LicenseTypes.Timed, new LicenseProperties { Type = "timed" }.GetLicenseType());
            Assert.Equal(LicenseProperties.LicenseTypes.Unknown, new LicenseProperties { Type = "" }.GetLicenseType());
        }

        [Fact]
        public void ReadOnlyMemory_StopsAtZeroOrSize()
        {
            // Reading stops at the first zero byte even though Size is 4. With Size 1 only the
            // first byte is read, and a null Data gives "".
            Assert.Equal("AB", new ReadOnlyMemory { Size = 4, Data = new byte[] { 0x41, 0x42, 0, 0x43 } }.AsString());
            Assert.Equal("A", new ReadOnlyMemory { Size = 1, Data = new byte[] { 0x41, 0x42 } }.AsString());
            Assert.Equal("", new ReadOnlyMemory { Size = 2 }.AsString());
        }
    }

    public class WorkingDirectoryTests : IDisposable
    {
        readonly string previous = Environment.CurrentDirectory;

        public WorkingDirectoryTests()
        {
            // A fresh directory per test keeps license.xml and app.config from leaking between
            // tests. Dispose does not delete it.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
        }

        [Fact]
        public void KeyIDTable_SavesAndLoadsLicenseXml()
        {
            // With no saved table, the list starts empty and no exception is thrown.
            Assert.Empty(new KeyIDTable().KeyIDSetList);

            var table = new KeyIDTable();
            table.AddKeyID(new KeyIDSet("111", "EID-1"));
            table.AddKeyID(new KeyIDSet("222", ""));
            table.SaveKeyIDTable();

            var loaded = new KeyIDTable();
            // A new table loads the saved file, keeping the order of the entries and the empty
            // EID.
            Assert.Equal(new[] { ("111", "EID-1"), ("222", "") }, loaded.KeyIDSetList.Select(k => (k.KeyID, k.EID)));
        }

        [Fact]
        public void SaveTo_KeepsAnExistingFileUnlessOverwriting()
        {
            File.WriteAllText("license.xml", "kept");
            var license = new LicenseProperties { Type = "timed" };

            // Without overwrite, SaveTo returns false and leaves the existing content unchanged.
            Assert.False(license.SaveTo("license.xml", false));
            Assert.Equal("kept", File.ReadAllText("license.xml"));
            Assert.True(license.SaveTo("license.xml", true));
            // With overwrite, the file is replaced, and XmlExtension.Read gets the saved type
            // back.
            Assert.Equal("timed", XmlExtension.Read<LicenseProperties>("license.xml").Type);
        }

        [Fact]
        public void GetConfig_ReadsTheChosenProfile()
        {
            // profileNumber 2 selects the keys ending in 2. The value "FALSE" in upper case still
            // reads as false.
            File.WriteAllText("app.config", "<configuration><appSettings>" +
                "<add key=\"profileNumber\" value=\"2\"/>" +
                "<add key=\"emsServerUrl1\" value=\"http://127.0.0.1:1\"/><add key=\"emsServerUrl2\" value=\"http://127.0.0.1:2\"/>" +
                "<add key=\"redirect2\" value=\"FALSE\"/><add key=\"forceUpdate\" value=\"True\"/>" +
                "</appSettings></configuration>");

            Config config = ConfigExtension.GetConfig();

            Assert.Equal("http://127.0.0.1:2", config.EmsServerUrl);
            Assert.False(config.Redirect);
            Assert.False(config.ForceUpdate);
            // LogsPath is the Logs folder under the current directory, and GetConfig creates it.
            Assert.Equal(Path.Combine(Environment.CurrentDirectory, "Logs"), config.LogsPath);
            Assert.True(Directory.Exists(config.LogsPath));

            // With no profileNumber, profile 1 is used; with no emsServerUrl1 key, the built-in
            // default server address is used.
            File.WriteAllText("app.config", "<configuration><appSettings><add key=\"redirect1\" value=\"True\"/></appSettings></configuration>");
            config = ConfigExtension.GetConfig();
            Assert.Equal("https://ems.licensing.example", config.EmsServerUrl);
            Assert.True(config.Redirect);
            Assert.True(config.ForceUpdate);
        }
    }
}
