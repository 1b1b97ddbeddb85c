/*
 * Moves licenses between protection keys with the Sentinel Transfer and Update calls, or reports
 * this machine's recipient information. The type passed to the constructor selects one branch of
 * Execute. Each transfer branch records its own Input and builds an XML action (rehost, cancel or
 * detach). It passes that action to Hasp.Transfer with the vendor code and a local or remote
 * scope, and on success applies the returned string with Hasp.Update. Success reflects only the
 * transfer status; the later update status appears as DetachStatus in Output. GetRecipientFile
 * supplies the recipient information both for detaching and for the RecipientFile type.
 */
using Aladdin.HASP;
using SentinelLDK;

namespace LicenseAgent
{
    class Transfer : Operation
    {
        /// <summary>
        /// Detach duration in days; it is converted to seconds when the detach action is built.
        /// </summary>
        public int checkoutDuration { get; set; }
        /// <summary>
        /// License manager host that the license is detached from; only Detach uses it.
        /// </summary>
        public string serverIp { get; set; }
        Transfer.TransferTypes transferType;
        public string detachedProductId { get; set; }
        public string returnedKeyID { get; set; }
        /// <summary>
        /// Recipient information passed to the rehost transfer.
        /// </summary>
        public string inputRecipient { get; set; }

        public string rehostKeyId { get; set; }
        public Transfer(Transfer.TransferTypes type)
        {
            this.transferType = type;
        }
        public override OperationResult Execute()
        {
            OperationResult operationResult = new OperationResult();
            // Default Input; each branch below replaces it with the fields that branch uses.
            operationResult.Input = new Dictionary<string, object> { { "InfoType", transferType.ToString() } };
            if (transferType == TransferTypes.Rehost)
            {
                operationResult.Input = new Dictionary<string, object>
                {
                    { "InfoType", transferType.ToString() },
                    { "Recipient", inputRecipient },
                    { "rehostKeyId", rehostKeyId }
                };

                LicenseScopeLocal licenseScopeLocal = new LicenseScopeLocal();
                string vCode = VendorCode.Code;
                // The rehost action names the key to move, and the transfer runs against the local
                // scope.
                string vInput = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" + "<rehost>" + "<hasp id=\"" + rehostKeyId + "\" />" + "</rehost>";
           
                string s2hString = string.Empty;
                HaspStatus updateStatus= HaspStatus.StatusOk ;
                 updateStatus = Aladdin.HASP.Hasp.Transfer(vInput, licenseScopeLocal.Scope, vCode, inputRecipient, ref s2hString);
                if (updateStatus == HaspStatus.StatusOk)
                {
                    operationResult.Success = true;
                    string applyResult = string.Empty;
                    updateStatus = Aladdin.HASP.Hasp.Update(s2hString, ref applyResult);
                    // h2h holds the transfer output. DetachStatus is the result of applying it
                    // with Hasp.Update and does not change Success.
                    operationResult.Output = new Dictionary<string, object> { { "h2h", s2hString }, { "DetachStatus", updateStatus.ToString() } };

                }
                else
                {
                    operationResult.Success = false;
                    operationResult.Output = new Dictionary<string, object> { { "transferStatus", updateStatus.ToString() } };
                }
            }

            if (transferType == TransferTypes.Return)
            {
                operationResult.Input = new Dictionary<string, object> { { "InfoType", transferType.ToString() }, { "returnedKeyID", returnedKeyID } };
                LicenseScopeLocal licenseScopeLocal = new LicenseScopeLocal();
                string vCode = VendorCode.Code;
                string vInput = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" + "<cancel>"
                    + "<hasp id=\"" + returnedKeyID + "\" />"
                    + "</cancel>";
                string destfile = string.Empty;
                string s2hString = string.Empty;
                HaspStatus updateStatus= HaspStatus.StatusOk;
                 // Return passes an empty recipient, unlike Rehost and Detach.
                 updateStatus = Aladdin.HASP.Hasp.Transfer(vInput, licenseScopeLocal.Scope, vCode, destfile, ref s2hString);
                if (updateStatus == HaspStatus.StatusOk)
                {
                    operationResult.Success = true;
                    string applyResult = string.Empty;
                    updateStatus = Aladdin.HASP.Hasp.Update(s2hString, ref applyResult);
                    operationResult.Output = new Dictionary<string, object> { { "r2h", s2hString }, { "DetachStatus", updateStatus.ToString() } };
                }
                else
                {
                    operationResult.Success = false;
                    operationResult.Output = new Dictionary<string, object> { { "transferStatus", updateStatus.ToString() } };
                }
            }

            if (transferType == TransferTypes.Detach)
            {
                // The destination is this machine's recipient information; an empty string is
                // passed when it cannot be read.
                string destFile = GetRecipientFile();

                operationResult.Input = new Dictionary<string, object>
            {
                { "InfoType", transferType.ToString() },
                { "CheckoutDuration", checkoutDuration },
                { "ServerIp", serverIp },
                { "Recipient", destFile },
                { "ProdoctID", detachedProductId }
            };

                // Detach runs against the named license manager, and the resulting string is then
                // applied with Hasp.Update below.
                LicenseScopeRemote licenseScopeRemote = new LicenseScopeRemote(serverIp);
                string vCode = VendorCode.Code;
                // Days become seconds; for example, 3 days gives 3 * 86400 = 259200. The product
                // is an int, so more than 24855 days exceeds its range.
                string vInput = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                     $"<detach>" +
                     $"<product id=\"{detachedProductId}\">" +
                     $"<duration>{checkoutDuration * 24 * 60 * 60}</duration>" +
                     $"</product>" +
                     $"</detach>";

                string s2hString = string.Empty;
                HaspStatus updateStatus = HaspStatus.StatusOk;
                updateStatus = Aladdin.HASP.Hasp.Transfer(vInput, licenseScopeRemote.Scope, vCode, destFile, ref s2hString);
                if (updateStatus == HaspStatus.StatusOk)
                {
                    operationResult.Success = true;
                    string applyResult = string.Empty;
                    updateStatus = Aladdin.HASP.Hasp.Update(s2hString, ref applyResult);
                    operationResult.Output = new Dictionary<string, object> { { "h2r", s2hString }, { "DetachStatus", updateStatus.ToString() } };
                }
                else
                {
                    operationResult.Success = false;
                    operationResult.Output = new Dictionary<string, object> { { "transferStatus", updateStatus.ToString() } };
                }
            }

            // Only queries the recipient information; no transfer happens, and Success depends on
            // whether the result is non-empty.
            if (transferType == TransferTypes.RecipientFile)
            {
                string recipientString = string.Empty;
                operationResult.Input = new Dictionary<string, object> { { "InfoType", transferType.ToString() } };
                recipientString = GetRecipientFile();
                if (string.IsNullOrEmpty(recipientString))
                {
                    operationResult.Success = false;
                }
                else
                {
                    operationResult.Success = true;
                }
                operationResult.Output = new Dictionary<string, object>() { { "RecipientFile", recipientString } };
            }
            return operationResult;
        }

        /// <summary>
        /// Reads the recipient information of the local scope with the vendor code and returns an
        /// empty string on any status other than OK. A Hasp instance for a default feature is
        /// created and disposed around the query, but the query itself is the static GetInfo.
        /// </summary>
        string GetRecipientFile()
        {
            string recipientFile = null;
            using (Aladdin.HASP.Hasp hasp = new Aladdin.HASP.Hasp(new Aladdin.HASP.HaspFeature()))
            {
                LicenseScopeLocal licenseScopeLocal = new LicenseScopeLocal();
                string vCode = VendorCode.Code;
                if (Aladdin.HASP.Hasp.GetInfo(licenseScopeLocal.Scope, Aladdin.HASP.Hasp.Recipient, vCode, ref recipientFile) == HaspStatus.StatusOk)
                {
                    return recipientFile;
                };
            }
            return string.Empty;
        }

        /// <summary>
        /// Selects the branch of Execute; exactly one branch runs for each value.
        /// </summary>
        public enum TransferTypes
        {
            Detach,
            Return,
            Rehost,
            RecipientFile
        }
    }
}
