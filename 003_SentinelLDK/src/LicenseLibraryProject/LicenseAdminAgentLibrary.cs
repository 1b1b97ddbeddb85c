/*
 * Wraps a single static license-manager admin connection and turns each admin call into an
 * OperationResult. EstablishWithManager creates the shared connection and must run before the
 * other methods, all of which use it. Without it, GetAllKeysInfo and GetDetachableProducts report
 * "Establish with server", GetAllSessions returns the exception message, and the remaining methods
 * throw on the null reference. The connection is shared across the process, so establishing again
 * replaces it for every caller.
 */
using LicenseAgent;
using System;
using System.Collections.Generic;

namespace LicenseLibraryProject
{
    public class LicenseAdminAgentLibrary
    {
        /// <summary>
        /// Stays null until EstablishWithManager first runs.
        /// </summary>
        static LicenseAdminAgent.LicenseAdmin admin;

        /// <summary>
        /// A null or empty ip uses the admin's parameterless constructor; any other value targets
        /// that address. The new instance replaces the shared one before connecting, so it stays in
        /// place even when connect fails.
        /// </summary>
        public static OperationResult EstablishWithManager(string ip)
        {
            OperationResult result = new OperationResult();

            if (String.IsNullOrEmpty(ip))
            {
                admin = new LicenseAdminAgent.LicenseAdmin();
            }
            else
            {
                admin = new LicenseAdminAgent.LicenseAdmin(ip);
            }
        
            if (admin.connect())
            {
                result.Success = true;
            }
            else
            {
                result.Success = false;
            }

            return result;
        }

        /// <summary>
        /// Input records both arguments, and Success mirrors the admin's boolean result without any
        /// error text.
        /// </summary>
        public static OperationResult ConfigureAdminServer(bool isAllowChecked, int checkoutDays)
        {
            OperationResult result = new OperationResult();

            result.Input = new Dictionary<string, Object>()
            {
                {"checkOutDays", checkoutDays },
                {"AllowChecked", isAllowChecked }
            };

            if (admin.configureAdminServer(isAllowChecked, checkoutDays))
            {
                result.Success = true;
            }
            else
            {
                result.Success = false;
            }
            return result;

        }
        /// <summary>
        /// For any status other than StatusOk, the status name is returned under the "LM Error"
        /// output key.
        /// </summary>
        public static OperationResult ConfigureAdmin(string serverIp)
        {
            OperationResult result = new OperationResult();

            result.Input = new Dictionary<string, object>()
            {
                {"ServerIp", serverIp }
            };

            SafeNet.Sentinel.AdminStatus status = admin.configureAdmin(serverIp);
            if(status == SafeNet.Sentinel.AdminStatus.StatusOk)
            {
                result.Success = true;
            }
            else
            {
                result.Success = false;
                result.Output = new Dictionary<string, Object>()
                {
                    { "LM Error", status.ToString()}
                };
            }

            return result;
        }

        /// <summary>
        /// The output keys are "accremote" and "detachmaxdays". A null settings object is reported
        /// as failure without an error message.
        /// </summary>
        public static OperationResult GetAdminSettings()
        {
            OperationResult result = new OperationResult();

            global::SentinelLDK.AdminSettings adminSettings = admin.GetAdminSetting();
            if (adminSettings != null)
            {
                result.Success = true;
                result.Output = new Dictionary<string, object>()
                {
                    { "accremote",  adminSettings.accessRemote},
                    { "detachmaxdays", adminSettings.detachMaxdays},
                };
            }
            else
            {
                result.Success = false;
            }


            return result;
        }

        /// <summary>
        /// An empty session list is reported as failure, and any exception returns a failed
        /// result carrying its message.
        /// </summary>
        public static OperationResult GetAllSessions()
        {
            
            try
            {
                OperationResult result = new OperationResult();

                List<global::SentinelLDK.ConnectLicenseSession> sessionlist = admin.GetAdminSessions();
                if (sessionlist != null && sessionlist.Count > 0)
                {
                    result.Success = true;
                    result.Output = new Dictionary<string, Object>()
                    {
                        {"ConnectedSessions", sessionlist }
                    };
                }
                else
                {
                    result.Success = false;
                }

                return result;
            }
            catch (Exception ex)
            {
                return new OperationResult { Error = ex.Message };
            }
        }

        /// <summary>
        /// A null or empty feature list is reported as failure, like a missing connection but
        /// without an error message.
        /// </summary>
        public static OperationResult GetAllKeysInfo()
        {
            OperationResult result = new OperationResult();
            if (admin == null)
            {
                result.Success = false;
                result.Error = "Establish with server";
                return result;
            }

            List<global::SentinelLDK.AdminFeatureInfo> featureList = admin.GetAdminKeysList();
            if (featureList != null && featureList.Count > 0)
            {
                result.Success = true;
                result.Output = new Dictionary<string, Object>()
                {
                    {"AdminFeatures", featureList }
                };
            }
            else
            {
                result.Success = false;
            }

            return result;
        }

        public static OperationResult GetDetachableProducts()
        {
            OperationResult result = new OperationResult();
            if (admin != null)
            {
                // Callers must read the list under the exact key "DetachaleProducts".
                List<global::SentinelLDK.DetachableProduct> detachList = admin.GetAdminDetachableProducts();
                if (detachList != null && detachList.Count > 0)
                {
                    result.Success = true;
                    result.Output = new Dictionary<string, object>()
                    {
                        {"DetachaleProducts", detachList }
                    };
                }
                else
                {
                    result.Success = false;
                }
            }
            else
            {
                result.Success = false;
                result.Error = "Establish with server";
            }
            return result;
        }

        /// <summary>
        /// The raw AdminStatus is placed in Output on success and failure alike, so callers can
        /// tell why a termination failed.
        /// </summary>
        public static OperationResult TerminateConnectedSession(string sessionId)
        {
            OperationResult result = new OperationResult();

            SafeNet.Sentinel.AdminStatus status = admin.TerminateSession(sessionId);
            if (status == SafeNet.Sentinel.AdminStatus.StatusOk)
            {
                result.Success = true;
            }
            else
            {
                result.Success = false;
            }

            result.Output = new Dictionary<string, object>()
            {
                {"AdminStatus", status }
            };

            return result;
        }
    }
}
