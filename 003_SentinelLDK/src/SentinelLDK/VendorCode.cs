/*
 * Exposes the vendor code string and the numeric vendor id as read-only static values; Activation
 * passes Id when creating its license cache.
 */
namespace SentinelLDK
{
    public class VendorCode
    {
        private const string vendorCodeString = "YOUR_VENDOR_CODE";
        private const int vendorId = 2154103;

        public static string Code
        {
            get
            {
                return VendorCode.vendorCodeString;
            }
        }

        public static int Id
        {
            get
            {
                return VendorCode.vendorId;
            }
        }
    }
}
