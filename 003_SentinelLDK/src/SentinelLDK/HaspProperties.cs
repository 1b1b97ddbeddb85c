namespace SentinelLDK
{
    /// <summary>
    /// An object that contains HASP properties.
    /// </summary>
    public class HaspProperties
    {
        /// <summary>
        /// The HASP ID retrieved from the dongle/key.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The HASP type as a string.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The production date of the HASP as an integer
        /// </summary>
        public int ProductionDate { get; set; }

        /// <summary>
        /// The HASP product name.
        /// </summary>
        public string ProductName { get; set; }
    }
}
