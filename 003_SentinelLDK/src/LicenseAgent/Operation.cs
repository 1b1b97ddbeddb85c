using System.Net;
using SentinelLDK;

namespace LicenseAgent
{
    // Base for all LDK operation classes.
    //
    // This class represents an LDK operation that is executed by the agent.
    //
    // Call `Execute` to perform an operation.
    //
    abstract class Operation
    {
        /// <summary>
        /// Whether output content to file
        /// </summary>
        public static bool outputFile = true;

        // Executes the current LDK operation on the agent.
        // Returns an `OperationResult` instance that represents the result of the
        // operation.
        public abstract OperationResult Execute();

        /// <summary>
        /// Ready means the licence manager service reports Running; any exception reading its
        /// status counts as not ready.
        /// </summary>
        public static bool IsSystemReady()
        {
            try
            {
                if (HaspExtension.GetHasplmsServiceStatus() == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Tests reachability of a fixed host, not of the configured server URL, so a custom server
        /// can be reported unreachable or the reverse.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("https://ems.licensing.example"))
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
