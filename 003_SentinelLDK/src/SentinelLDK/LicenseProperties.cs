using System;

namespace SentinelLDK
{
    /// <summary>
    /// An object that contains license properties.
    /// </summary>
    public class LicenseProperties
    {
        /// <summary>
        /// The license types from the Sentinel LDK SDK client library API.
        /// </summary>
        public enum LicenseTypes
        {
            Perpetual,
            Expiration,
            Timed,
            Unknown
        }

        /// <summary>
        /// The license type as a string.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The liceen expiration date as an integer.
        /// </summary>
        public int ExpirationDate { get; set; }

        /// <summary>
        /// License start time as an integer.
        /// </summary>
        public int TimeStart { get; set; }

        /// <summary>
        /// License expiration time as an integer.
        /// </summary>
        public int TotalTime { get; set; }

        /// <summary>
        /// Parses the string contained in the license type and retrieves the equivalent license type code as a LicenseTypes value.
        /// </summary>
        /// <returns>The equivalent license type code as a LicenseTypes value.</returns>
        public LicenseTypes GetLicenseType()
        {
            // The match ignores case, so "PERPETUAL" and "perpetual" both give Perpetual. Type
            // must not be null, or ToLower throws.
            string input = this.Type.ToLower();

            // Any string that is not one of the three names, including an empty string, maps to
            // Unknown.
            if(input == LicenseTypes.Perpetual.ToString().ToLower())
            {
                return LicenseTypes.Perpetual;
            }
            else if(input == LicenseTypes.Expiration.ToString().ToLower())
            {
                return LicenseTypes.Expiration;
            }
            else if (input == LicenseTypes.Timed.ToString().ToLower())
            {
                return LicenseTypes.Timed;
            }
            else
            {
                return LicenseTypes.Unknown;
            }
        }
    }
}
