/*
 * Offers a static entry point for licensing tasks. Each method builds the matching LicenseAgent
 * operation (activation, validation, information, update or transfer) with its inputs and returns
 * the OperationResult from Execute. Two methods chain operations: one resolves an entitlement to
 * its product keys and activates each key, and the other falls back from a direct license update
 * to per-key updates found through the entitlement lookup.
 */
namespace LicenseLibraryProject
{
    using LicenseAgent;
    using global::SentinelLDK;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceProcess;
    using System.Web;
    using static LicenseAgent.Get;
    using static LicenseAgent.Transfer;

    public static class LicenseAgentLibrary
    {
        // activation
        public static OperationResult ActivateLicenseByProductKey(string ProductKey)
        {
            // Online mode installs the returned license on this machine and leaves FeatureID at
            // its default.
            Activation activation = new Activation(ActivationModes.Online)
            {
                ProductKey = ProductKey
            };

            return activation.Execute();
        }

        /// <summary>
        /// Offline mode activates for the given fingerprint and returns the V2C without applying it
        /// locally.
        /// </summary>
        public static OperationResult ActivateLicenseByProductKeyOFFline(string ProductKey,string fp)
        {
            Activation activation = new Activation(ActivationModes.Offline)
            {
                ProductKey = ProductKey,
                fingerPrint = fp
            };

            return activation.Execute();
        }

       

        // validation
        public static OperationResult Validate(int FeatureID, string serverManagerIp)
        {
            Validation validation = new Validation(FeatureID, serverManagerIp);

            OperationResult result = new OperationResult();

            return validation.Execute();
        }

        // get license info from ldk
        public static OperationResult GetLicenseInfoFromLDK(string serverManagerIp)
        {
            // A null or empty serverManagerIp reads local licenses; otherwise the remote manager
            // at that address is queried.
            Get get = new Get(InformationTypes.Licenses);
            get.licenseManagerIp = serverManagerIp;

            return get.Execute();
        }

        public static OperationResult GetNetworkLicenseData()
        {
            Get get = new Get(InformationTypes.NetworkLicenses);

            return get.Execute();
        }

        public static int GetLicenseInfoFromEMS(string keyid)
        {
            return 0;
        }

        public static OperationResult GetProductKeysWithEntitlementID(String eid)
        {
            //ems
            return  new GetEntitlement(eid).Execute();
        }



        /// <summary>
        /// Expects the entitlement result's Output to hold a List&lt;string&gt; under "pks". Each
        /// key is activated in order and overwrites Success, Output, Input and Error, so the
        /// returned result reflects only the last key. With two keys, where the first succeeds and
        /// the second fails, the result reports failure. With no keys, the entitlement result is
        /// returned as it is.
        /// </summary>
        public static OperationResult ActivateLicensesForEntitlement(String eid)
        {
            OperationResult result = new OperationResult();
            //ems
            result = new GetEntitlement(eid).Execute();
            if (!result.Success)
            {
                return result;
            }

            Object value = "";

            result.Output.TryGetValue("pks", out value);
            List<string> pkList = (List<string>)value;
            for (int i = 0; i < pkList.Count; i++)
            {
                string pk = pkList[i].ToString();
               OperationResult result1 = new OperationResult();
                result1 = ActivateLicenseByProductKey(pk);
                result.Success = result1.Success;
                result.Output = result1.Output;
                result.Input = result1.Input;
                result.Error = result1.Error;
            }

            return result;
        }

        



       //update license by v2c
        public static OperationResult UpdateLicense(string v2cFile)
        {
            Update update = new Update()
            {
                V2CFile = v2cFile
            };

            return update.Execute();
        }

        // misc
        public static bool IsSystemReady()
        {
            return Operation.IsSystemReady();
        }

        /// <summary>
        /// First tries an update that treats productKey as a product key. If that fails, the same
        /// string is treated as an entitlement id, each of its product keys is tried, and the
        /// output of the last successful one is kept. If none succeed, the entitlement lookup
        /// result, already marked successful, is returned with its own output.
        /// </summary>
        public static OperationResult RetrieveLicenseUpdatesFromEMS(string productKey, string keyId)
        {
           OperationResult result = new LicenseAgent.LicenseUpdate(productKey)
            {
                KeyId = keyId
            }.Execute();

            if (result.Success)
            {
                return result;
            }

            OperationResult result1 = new OperationResult();
          //ems
           result1 = new GetEntitlement(productKey).Execute();
            if (!result1.Success)
            {
                return result1;
            }

            Object value = "";

            result1.Output.TryGetValue("pks", out value);
            List<string> pkList = (List<string>)value;
            for (int i = 0; i < pkList.Count; i++)
            {
                OperationResult result2 = new LicenseAgent.LicenseUpdate(pkList[i])
                {
                    KeyId = keyId
                }.Execute();

                if (result2.Success)
                {
                    result1.Success = true;
                    result1.Output = result2.Output;
                }
            }

            return result1;
        }

        public static OperationResult GetRecipientFile()
        {
            return new Transfer(TransferTypes.RecipientFile).Execute();
        }

        /// <summary>
        /// Success is set only when a non-empty fingerprint comes back, and the fingerprint is
        /// returned under the "MacID" output key; otherwise the result keeps its defaults.
        /// </summary>
        public static OperationResult GetFingerPrint()
        {
                OperationResult result = new OperationResult();
                string id = LicenseActivation.GetFingerPrint(0);
                if (!String.IsNullOrEmpty(id))
                {
                    result.Success = true;
                    result.Output = new Dictionary<string, object>() {
                        {"MacID", id}
                    };
                }
                return result;
        }

        public static OperationResult RehostKey(string recipient, string keyId)
        {
            return new Transfer(TransferTypes.Rehost)
            {
                inputRecipient = recipient,
                rehostKeyId = keyId
            }.Execute();
        }

        public static OperationResult ReturnKey(string keyId)
        {
            return new Transfer(TransferTypes.Return)
            {
                returnedKeyID = keyId
            }.Execute();
        }

        /// <summary>
        /// checkoutDays becomes the detach duration for the product checked out from the server at
        /// serverIp.
        /// </summary>
        public static OperationResult CheckoutKey(string serverIp, string productId, Int32 checkoutDays)
        {
            return new Transfer(TransferTypes.Detach)
            { serverIp = serverIp, detachedProductId = productId ,checkoutDuration=checkoutDays}.Execute();
        }
    }
}
