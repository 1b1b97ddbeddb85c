namespace SentinelLDK
{
    /// <summary>
    /// The base object called LicenseScope.
    /// </summary>
    /// <remarks>
    /// This is the base object from where objects like LicenseScopeDefault, LicenseScopeLocal LicenseScopeRemote and LicenseScopeSpecifiedKey inherit from.
    /// </remarks>
    public abstract class LicenseScope
    {
        /// <summary>
        /// The license scope codes with the equivalence of each scope to each license scope object.
        /// </summary>
        public enum ScopeTypes
        {
            /// <summary>
            /// Corresponds to the LicenseScopeDefault class.
            /// </summary>
            Default,
            /// <summary>
            /// Corresponds to the LicenseScopeLocal class.
            /// </summary>
            Local,
            /// <summary>
            /// Corresponds to the LicenseScopeRemote class.
            /// </summary>
            Remote,
            /// <summary>
            /// Corresponds to the LicenseScopeSpecifiedKey class.
            /// </summary>
            SpecifiedKey
        }

        /// <summary>
        /// The scope in XML format that will be used to specify where the application will be searching for the 
        /// Sentinel LDK license manager.
        /// </summary>
        public string Scope { get; set; }
    }

    /// <summary>
    /// The default license scope.
    /// </summary>
    /// <remarks>
    /// This object will cause the application to search for the license manager through all available protocols and
    /// interfaces.
    /// </remarks>
    public class LicenseScopeDefault : LicenseScope
    {
        public LicenseScopeDefault()
        {
            // An empty haspscope places no limit on where the licence manager is searched for.
            this.Scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                         "<haspscope/>";
        }
    }

    /// <summary>
    /// The local license scope.
    /// </summary>
    /// <remarks>
    /// This object will cause the application to search for the license manager applicable only to the machine its running in.
    /// </remarks>
    public class LicenseScopeLocal : LicenseScope
    {
        public LicenseScopeLocal()
        {
            this.Scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                         "<haspscope>" +
                         "<license_manager hostname =\"localhost\" />" +
                         "</haspscope>";
        }
    }

    /// <summary>
    /// The remote license scope.
    /// </summary>
    /// <remarks>
    /// This object will cause the application to search for the license manager applicable only to a specified IP address.
    /// </remarks>
    public class LicenseScopeRemote : LicenseScope
    {
        public LicenseScopeRemote(string licenseManagerIp)
        {
            // The IP is concatenated into the XML without escaping, so it must not contain quotes
            // or angle brackets.
            this.Scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                         "<haspscope>" +
                         "<license_manager ip =\"" + licenseManagerIp + "\" />" +
                         "</haspscope>";
        }
    }

    /// <summary>
    /// The hasp scope.
    /// </summary>
    /// <remarks>
    /// This object will cause the application to search for the license manager applicable only to a hasp in a connection session.
    /// </remarks>
    public class LicenseScopeSpecifiedKey : LicenseScope
    {
        public LicenseScopeSpecifiedKey(string keyId)
        {
            // The key ID is placed into the XML as given and should contain only characters that
            // are safe inside an attribute value.
            this.Scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                         "<haspscope>" +
                         "<hasp id =\"" + keyId + "\" />" +
                         "</haspscope>";
        }
    }

}
