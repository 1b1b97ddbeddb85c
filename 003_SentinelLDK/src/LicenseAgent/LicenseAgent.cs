/*
 * Implements two license operations that fill an OperationResult. Activation sends a product key
 * to the EMS server, applies the returned V2C locally in online mode, and maps failures to numeric
 * error codes. Get reports installed licenses, runtime status or network licenses, depending on
 * the type chosen at construction. Both run through Execute, which creates a fresh result, records
 * the inputs, checks readiness where needed and returns the filled result. Execute runs
 * Activation's async work synchronously, so Activate relies on Execute having created result
 * first.
 */
using System;

using SentinelLDK;

namespace LicenseAgent
{
    using Aladdin.HASP;
    using LicenseAgent;
    using SafeNet.Sentinel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using static LicenseAgent.Get;

    internal class ParametersMissingException : Exception
    {
        public ParametersMissingException() : base("Missing parameter(s).")
        {
        }

        public ParametersMissingException(string message) : base(message)
        {
        }
    }
    internal class UnsupportedOperationException : Exception
    {
        public UnsupportedOperationException() : base("Operation is not supported in this context.")
        {
        }

        public UnsupportedOperationException(string message) : base(message)
        {
        }
    }


    internal class Activation : Operation
    {
        ActivationModes mode;
        LicenseScope scope;
        LicenseCache cache;
        EmsProfile profile;

        public string ProductKey
        {
            get;
            set;
        }

        /// <summary>
        /// Sent with the product key to ActivateProduct. The library's activation methods never
        /// assign it, so there it stays at 0.
        /// </summary>
        public Int32 FeatureID
        {
            get;
            set;
        }

        public string fingerPrint
        {
            get;
            set;
        }

        /// <summary>
        /// The EMS address comes from Config.Current when it has been assigned; otherwise a
        /// built-in default address is used. The license cache is opened with the vendor id from
        /// VendorCode.
        /// </summary>
        public Activation(ActivationModes activationMode)
        {
            mode = activationMode;
            scope = new LicenseScopeLocal();
            if(Config.Current != null)
                profile = new EmsProfile() { EmsServerUrl = Config.Current.EmsServerUrl };
            else
                profile = new EmsProfile() { EmsServerUrl = "https://ems.licensing.example" };

            cache = new LicenseCache(VendorCode.Id);
        }

        /// <summary>
        /// Activate writes this and Execute returns it. Execute replaces it on every run, so no
        /// values carry over between runs.
        /// </summary>
        public OperationResult result
        {
            get;
            set;
        }

        async Task Activate()
        {

            // Without connectivity no request is made and ErrorCode 3 is reported, in offline mode
            // as well as online.
            if (CheckForInternetConnection())
            {
                using (var licActivation = new LicenseActivation(profile))
                {
                    // Only offline mode overrides the fingerprint with the caller's value. Online
                    // mode later reads back whatever licActivation holds after activating.
                    if (mode == ActivationModes.Offline)
                        licActivation.Fingerprint = fingerPrint;

                    // ConfigureAwait(false) lets the continuation run outside any captured
                    // context, which matters because Execute blocks on this task.
                    var activationResponse = await licActivation.ActivateProduct(FeatureID, ProductKey).ConfigureAwait(false);

                    result.Success = activationResponse.Success;

                    if (activationResponse.Success == true)
                    {
                        string V2C = activationResponse.Content;
                        string KeyId = string.Empty;

                        if (mode == ActivationModes.Online)
                        {
                            string hmsg = null;
                            // Online activation installs the returned V2C on this machine, and the
                            // key id is then extracted from the same V2C text.
                            HaspStatus res = Hasp.Update(V2C, ref hmsg);

                            KeyId = HaspExtension.GetKeyId(V2C);

                            result.Output = new Dictionary<string, Object>() {
                            {"Fingerprint", licActivation.Fingerprint },
                            { "KeyId", KeyId },
                            { "V2C", V2C}
                        };
                        }
                        else
                        {
                            // Offline output omits KeyId and the V2C is not applied here; the
                            // caller gets it back together with the fingerprint it supplied.
                            result.Output = new Dictionary<string, Object>() {
                            {"Fingerprint", fingerPrint },  
                            { "V2C", V2C}
                        };
                        }

                        result.ErrorCode = 0;

                        return;
                    }

                    // On failure the HTTP reason phrase becomes the default error text, and the
                    // body is then parsed for an EMS error code.
                    result.Error = activationResponse.ReasonPhrase;

                    string description;
                    int errorCode = GetErrorInfoFromActivationResponse(activationResponse.Content, out description);

                    // Code 831 maps to ErrorCode 4, with the server's description replacing the
                    // reason phrase. Any code other than 831 or 0 returns with ErrorCode untouched
                    // and only the reason phrase set.
                    if (errorCode == 831)
                    {
                        result.ErrorCode = 4;
                        result.Error = description;
                        return;
                    }


                    // A code of 0 means the body gave no usable code, for example because it was
                    // not XML or had no description; it maps to ErrorCode 1.
                    if (errorCode == 0)
                    {
                        result.ErrorCode = 1;
                        return;
                    }
                }
            }
            else
            {
                result.Success = false;
                result.ErrorCode = 3;
                result.Error = "Internet connection is required for online activation.";
            }
        }

        /// <summary>
        /// Returns the number in the single errorCode child of the root and sets descp from the
        /// first description child. Example:
        /// &lt;r&gt;&lt;errorCode&gt;831&lt;/errorCode&gt;&lt;description&gt;x&lt;/description&gt;&lt;/r&gt;
        /// gives 831 and "x". Returns 0 with an empty description when parsing fails, when
        /// description is missing (First throws) or when the code is not numeric. With zero or
        /// several errorCode elements it returns 0 but keeps the description.
        /// </summary>
        public static int GetErrorInfoFromActivationResponse(string activationResponse, out string descp)
        {

            try
            {
                XElement root = XElement.Parse(activationResponse);
                List<XElement> errorNode = root.Elements("errorCode").ToList();
                descp = string.Empty;
                List<XElement> desNode = root.Elements("description").ToList();
                descp =  desNode.First().Value.ToString();
                if (errorNode.Count() == 1)
                {
                    return Convert.ToInt32(errorNode.First().Value.ToString());
                }

                return 0;
            }
            catch
            {
                descp = string.Empty;
                return 0;
            }


        }


        /// <summary>
        /// Readiness is checked before any network call; a failed check yields ErrorCode 6 without
        /// contacting EMS.
        /// </summary>
        public override OperationResult Execute()
        {
            result = new OperationResult();
            result.Input = new Dictionary<string, Object>()
            {
                {"EmsServerUrl", profile.EmsServerUrl},
                {"ProductKey", ProductKey }
            };

            if (!IsSystemReady())
            {
                result.Success = false;
                result.ErrorCode = 6;
                result.Error = "Sentinel run-time environment installed incorrectly";
                return result;
            }

            // Blocks until activation finishes, so Execute stays synchronous for its callers.
            Activate().GetAwaiter().GetResult();
            return result;
        }
    }

    /// <summary>
    /// Each instance reports one kind of information, fixed by the constructor argument, so only
    /// the matching branch of Execute runs.
    /// </summary>
    internal class Get : Operation
    {

        public enum InformationTypes
        {
            Licenses = 0,
            Status = 1,
            NetworkLicenses = 2
        }

        InformationTypes infoType;

        /// <summary>
        /// Used only for the Licenses type. Null or empty queries the local scope; any other value
        /// queries a remote license manager at that address.
        /// </summary>
        public string licenseManagerIp
        {
            get;
            set;
        }

        public Get(InformationTypes type)
        {
            infoType = type;
        }

        public override OperationResult Execute()
        {
            OperationResult result = new OperationResult();
            result.Input = new Dictionary<string, Object>()
            {
                {"InfoType", infoType.ToString()}
            };

            if (infoType == InformationTypes.Licenses)
            {
                // Unlike Activation, a system that is not ready sets no ErrorCode here, only
                // Success false and a message.
                if (!IsSystemReady())
                {
                    result.Success = false;
                    result.Error = "System is not ready.";
                    return result;
                }

                LicenseScope scope;
                if (string.IsNullOrEmpty(licenseManagerIp))
                {
                    scope = new LicenseScopeLocal();
                }
                else
                {
                    scope = new LicenseScopeRemote(licenseManagerIp);
                }

                var licenses = HaspExtension.GetLicenses(scope);
                // A null list is reported as failure, while a non-null list counts as success even
                // when it is empty.
                if (licenses != null)
                {
                    var licenseData = licenses;

                    result.Success = true;
                    result.Output = new Dictionary<string, Object>() {
                        {"Licenses", licenseData}
                    };
                }
                else
                {
                    result.Success = false;
                    result.Error = "No licenses found.";
                }
            }

            if (infoType == InformationTypes.Status)
            {
                // Success is true whenever IsSystemReady returns, whether the answer is Ready or
                // NotReady. Only an exception from the check makes it false, and an
                // InvalidOperationException is read as a missing runtime.
                try
                {
                    result.Success = true;
                    result.Output = new Dictionary<string, Object>() {
                        {"Status", (IsSystemReady() ? "Ready" : "NotReady")}
                    };
                }
                catch (InvalidOperationException)
                {
                    result.Success = false;
                    result.Error = "Sentinel Runtime not found.  Try reinstalling.";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Error = ex.Message;
                }
            }

            if (infoType == InformationTypes.NetworkLicenses)
            {
                // Network licenses are always read from the local scope, whatever licenseManagerIp
                // holds.
                var licenses = HaspExtension.GetNetworkLicenses(new LicenseScopeLocal());
                if (licenses != null)
                {
                    var licenseData = licenses;

                    result.Success = true;
                    result.Output = new Dictionary<string, Object>() {
                        {"AttachedKeys", licenseData.attachedKeys},{"RehostableKeys", licenseData.rehostableKeys }
                    };
                }
                else
                {
                    result.Success = false;
                    result.Error = "No licenses found.";
                }
            }
            return result;
        }
    }
   

   
}
