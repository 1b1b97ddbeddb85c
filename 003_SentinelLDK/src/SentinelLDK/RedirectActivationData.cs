/*
 * Builds a RedirectActivationData from an XML string and a product key. It searches the entries
 * returned by host_fingerprint_extension.Parse for the SL-AdminMode and SL-UserMode types and
 * copies each one's value and crc across.
 */
using System.Linq;

namespace SentinelLDK
{
    public class RedirectActivationData
    {
        public string? pkId { get; set; }
        public string? SLAdminModeHFPrint { get; set; }
        public string? SLAdminModeCRC { get; set; }
        public string? SLUserModeHFPrint { get; set; }
        public string? SLUserModeCRC { get; set; }

    }

    public static class RedirectActivationDataExtension
    {
        public static RedirectActivationData Parse(string xmlstr, string productKey)
        {
            var x = host_fingerprint_extension.Parse(xmlstr);
            RedirectActivationData r = new RedirectActivationData();
            // Only the first entry of each type is used. A missing type leaves its two properties
            // null.
            var SLAdminMode = x.FirstOrDefault(x => x.type == "SL-AdminMode");
            if (SLAdminMode != null)
            {
                r.SLAdminModeHFPrint = SLAdminMode.Value;
                r.SLAdminModeCRC = SLAdminMode.crc;
            }

            var SLUserMode = x.FirstOrDefault(x => x.type == "SL-UserMode");
            if (SLUserMode != null)
            {
                r.SLUserModeHFPrint = SLUserMode.Value;
                r.SLUserModeCRC = SLUserMode.crc;
            }
            // The product key is stored even when neither type was found.
            r.pkId = productKey;
            return r;
        }
    }
}
