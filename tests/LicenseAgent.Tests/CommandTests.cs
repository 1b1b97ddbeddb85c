/*
 * Runs the agent's command-line entry point in the test process and checks the exit code and the
 * JSON or plain message it prints. Run finds the non-public static Main by reflection, sends
 * Console.Out into a StringWriter for the call and restores the old writer in finally. RunJson
 * adds two checks on top of Run: the exit code must be zero and the output must parse as a JSON
 * object. Console.SetOut replaces a writer for the whole process, which is why the assembly
 * attribute turns off parallel test runs.
 */
using System.Reflection;
using LicenseAgent;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicenseAgent.Tests
{
    public class CommandTests
    {
        static (int Code, string Output) Run(params string[] args)
        {
            // Going through typeof(Config).Assembly reaches Program even though it is not
            // accessible from here. If Main is renamed or made an instance method, GetMethod
            // returns null and the Invoke below fails with a NullReferenceException.
            MethodInfo main = typeof(Config).Assembly.GetType("LicenseAgent.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // The old writer is kept so finally can restore it even when Main throws; otherwise
            // later tests would write into a discarded StringWriter.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // args is wrapped in an object[] so the whole string[] goes to Main as its single
                // parameter. The tuple is evaluated left to right, so Main finishes before the
                // captured text is read.
                return ((int)main.Invoke(null, new object[] { args }), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        static JObject RunJson(params string[] args)
        {
            var (code, output) = Run(args);
            // A nonzero code means a plain message was printed instead of JSON, so this fails with
            // a clearer message than JObject.Parse would.
            Assert.Equal(0, code);
            return JObject.Parse(output);
        }

        [Fact]
        public void GetStatus_PrintsTheResultWithOperationVersionAndTime()
        {
            JObject result = RunJson("Get", "Status");

            Assert.True((bool)result["Success"]);
            Assert.Equal("NotReady", (string)result["Output"]["Status"]);
            Assert.Equal("Get", (string)result["Operation"]);
            Assert.False(string.IsNullOrEmpty((string)result["Version"]));
            // The printed time must be local time, because it is compared with DateTime.Now; the
            // five-minute window leaves room for slow runs.
            Assert.True(DateTime.Now - (DateTime)result["LocalTime"] < TimeSpan.FromMinutes(5));
            Assert.Null(result["ConsoleOutput"]);
        }

        [Fact]
        public void GetNetworkLicenses_FindsNoneWithoutALicenceManager()
        {
            // The verb is lower case here, so the operation name must be matched without regard to
            // case.
            JObject result = RunJson("get", "NetworkLicenses", "127.0.0.1");

            Assert.False((bool)result["Success"]);
            Assert.Equal("No licenses found.", (string)result["Error"]);
        }

        [Fact]
        public void Validate_FailsWhileTheRuntimeIsNotReady()
        {
            JObject result = RunJson("Validate", "57");

            Assert.Equal("Validation", (string)result["Operation"]);
            // The feature id is echoed as the string "57" and not as a number.
            Assert.Equal("57", (string)result["Input"]["FeatureId"]);
            Assert.False((bool)result["Success"]);
            Assert.Equal("System is not ready.", (string)result["Error"]);
        }

        [Fact]
        public void ActivateOffline_ReadsTheFingerprintFileAndStopsAtTheRuntimeCheck()
        {
            string fingerprint = Path.GetTempFileName();
            // The file only has to exist and hold readable content. The run stops at the runtime
            // check, which the result reports as error code 6.
            File.WriteAllText(fingerprint, "<hasp_info/>");

            JObject result = RunJson("Activate", "PK-1", fingerprint);

            Assert.Equal("Activation", (string)result["Operation"]);
            Assert.Equal("PK-1", (string)result["Input"]["ProductKey"]);
            Assert.Equal("http://127.0.0.1:8080", (string)result["Input"]["EmsServerUrl"]);
            Assert.Equal(6, (int)result["ErrorCode"]);
        }

        [Fact]
        public void Update_NamesTheV2CFile()
        {
            JObject result = RunJson("Update", "license.v2c");

            Assert.Equal("Update", (string)result["Operation"]);
            Assert.Equal("license.v2c", (string)result["Input"]["V2CFile"]);
            Assert.False((bool)result["Success"]);
        }

        [Fact]
        public void MissingOrUnknownArguments_PrintTheMessageAndFail()
        {
            // Failures print one exact line with no JSON and exit with 1. The four cases are too
            // few arguments, no arguments, an unknown verb, and a known verb with an unknown
            // target.
            Assert.Equal((1, "Missing parameter(s)." + Environment.NewLine), Run("Activate"));
            Assert.Equal((1, "Missing parameter(s)." + Environment.NewLine), Run());
            Assert.Equal((1, "Operation is not supported in this context." + Environment.NewLine), Run("Delete", "1"));
            Assert.Equal((1, "Operation is not supported in this context." + Environment.NewLine), Run("Get", "Keys"));
        }
    }
}
