/*
 * Turns the command line into one Operation, runs it and prints its OperationResult as indented
 * JSON. Main loads Config.Current first because operation constructors read it. After Execute
 * returns, it stamps the operation's type name, the assembly version and the local time onto the
 * result.
 */
using Newtonsoft.Json;

namespace LicenseAgent
{
    /// <summary>
    /// Matched case-insensitively against the first argument; Enum.TryParse also accepts numbers,
    /// so "1" selects Validate.
    /// </summary>
    public enum OperationTypes
    {
        Activate,
        Validate,
        Update,
        Get
    }
    /// <summary>
    /// Activate runs Online with two arguments, and Offline when a fingerprint file is given as the
    /// third.
    /// </summary>
    public enum ActivationModes
    {
        Online,
        Offline
    }

    static class Program
    {
        /// <summary>
        /// Activate &lt;productKey&gt; [&lt;fingerprint file&gt;] | Validate &lt;featureId&gt; [&lt;license manager host&gt;] |
        /// Update &lt;v2c file&gt; | Get Licenses|Status|NetworkLicenses [&lt;license manager host&gt;].
        /// Prints the OperationResult as JSON.
        /// </summary>
        static int Main(string[] args)
        {
            Config.Current = ConfigExtension.GetConfig();
            try
            {
                Operation operation = CreateOperation(args);
                OperationResult result = operation.Execute();
                result.Operation = operation.GetType().Name;
                result.Version = typeof(Program).Assembly.GetName().Version.ToString();
                result.LocalTime = DateTime.Now;
                Console.WriteLine(JsonConvert.SerializeObject(result, Formatting.Indented));
                return 0;
            }
            catch (Exception ex) when (ex is ParametersMissingException || ex is UnsupportedOperationException)
            {
                // Only the two argument exceptions lead to exit code 1 with their message. Other
                // exceptions, such as an unreadable fingerprint file or a non-numeric feature ID
                // for int.Parse, are not caught here.
                Console.WriteLine(ex.Message);
                return 1;
            }
        }

        static Operation CreateOperation(string[] args)
        {
            // Every operation needs at least two arguments, for example "update license.v2c".
            if (args.Length < 2)
                throw new ParametersMissingException();
            if (!Enum.TryParse(args[0], true, out OperationTypes type))
                throw new UnsupportedOperationException();

            string optional = args.Length > 2 ? args[2] : null;
            switch (type)
            {
                case OperationTypes.Activate:
                    if (optional == null)
                        return new Activation(ActivationModes.Online) { ProductKey = args[1] };
                    return new Activation(ActivationModes.Offline) { ProductKey = args[1], fingerPrint = File.ReadAllText(optional) };
                case OperationTypes.Validate:
                    return new Validation(int.Parse(args[1]), optional);
                case OperationTypes.Update:
                    return new Update { V2CFile = args[1] };
                // Get is the only remaining OperationTypes value, so it is handled here; args[1]
                // must name a Get.InformationTypes value, case-insensitively, and the optional
                // third argument becomes licenseManagerIp.
                default:
                    if (!Enum.TryParse(args[1], true, out Get.InformationTypes infoType))
                        throw new UnsupportedOperationException();
                    return new Get(infoType) { licenseManagerIp = optional };
            }
        }
    }
}
