/*
 * Checks a feature's license by logging into a license session for that feature ID, either in the
 * local scope or on a named license manager. Execute simply runs Validate. Validate first requires
 * the license manager service to be running, then reports key and license details after a
 * successful login, or the numeric and named status otherwise.
 */
using SentinelLDK;

namespace LicenseAgent
{
    // Represents a validation operation that is run on the agent.
    //
    // A validation operation checks whether or not there is a valid license for
    // a specific LDK-protected feature.
    class Validation : Operation
    {
        public int FeatureID { get; set; }
        public string serverManagerIp { get; set; }
        private LicenseScope scope;
        /// <summary>
        /// A null or empty manager host selects the local scope; any other string is used as a
        /// remote license manager host.
        /// </summary>
        public Validation(int featureId,string svrManager)
        {
            FeatureID = featureId;
            serverManagerIp = svrManager;
            if(serverManagerIp==string.Empty || serverManagerIp==null)
            {
                scope = new LicenseScopeLocal();
            }
            else
            {
                scope = new LicenseScopeRemote(serverManagerIp);
            }
        }

        OperationResult Validate()
        {
            OperationResult operationResult= new OperationResult();
            operationResult.Input = new Dictionary<string, object> { { "FeatureId", FeatureID.ToString() } };
            if (!IsSystemReady())
            {
                operationResult.Success = false;
                operationResult.Error = "System is not ready.";

                return operationResult;
            }

            // The feature is identified by its ID; its name is just the ID as text.
            var lSession =
                new LicenseSession(new VendorFeature { Id = FeatureID, Name = FeatureID.ToString() });

            if (lSession != null)
            {
                var loginResult = lSession.Login(scope);
                // Success needs both a StatusOk login and the session's LoggedIn flag.
                operationResult.Success = loginResult == Aladdin.HASP.HaspStatus.StatusOk && lSession.LoggedIn;

                // On success, key and license details are read while the session is still logged
                // in. On failure, Error shows the numeric status followed by its enum name in
                // parentheses.
                if (operationResult.Success)
                {
                    operationResult.Output = new Dictionary<string, object> {
                    { "KeyId", lSession.KeyId },
                    { "ProductionDate", lSession.Key.ProductionDate.ToString() },
                    { "LicenseType", lSession.License.Type },
                    { "ExpirationDate", lSession.License.ExpirationDate.ToString() },
                    { "TimeStart", lSession.License.TimeStart.ToString() },
                    { "TotalTime", lSession.License.TotalTime.ToString () }};


                    // Read-only memory is added as Memory only when the session returns it.
                    var reqmem = lSession.GetReadOnlyMemory();
                    if (reqmem != null)
                    {
                            operationResult.Output.Add ("Memory", reqmem.AsString());
                    }
            }
                else
                    operationResult.Error = "Error " + (int)loginResult + " (" + loginResult.ToString() + ")";

                // Logout runs after the details are read, on success and on failure alike.
                lSession.Logout();
            }
            else
            {
                operationResult.Success = false;
                operationResult.Error = "Failed to create a license session.";
            }

            return operationResult;
        }

        public override OperationResult Execute()
        {
            return Validate();
        }
    }
}
