namespace SentinelLDK
{
    /// <summary>
    /// An object that contains status properties.
    /// </summary>
    public class LicenseStatus
    {
        /// <summary>
        /// The FeatureProperties object containing the feature ID and the status.
        /// </summary>
        public FeatureProperties Feature { get; set; }

        /// <summary>
        /// The license properties object.
        /// </summary>
        public LicenseProperties License { get; set; }

        /// <summary>
        /// The hasp properties object.
        /// </summary>
        public HaspProperties Hasp { get; set; }
    }

}
