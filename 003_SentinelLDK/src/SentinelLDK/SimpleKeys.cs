/*
 * Pairs a key ID with a name. GetNetworkLicenses fills the name from the product's name attribute.
 */
namespace SentinelLDK
{
    public class SimpleKeys
    {
        public SimpleKeys(string keyid, string name)
        {
            this.keyId = keyid;
            this.FeatureName = name;
        }

        public string keyId { get; set; }
        public string FeatureName { get; set; }
    }
}
