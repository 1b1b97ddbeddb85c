/*
 * A property bag of five strings for license retrieval data, with no logic of its own; LicUpdate
 * declares a list of this type.
 */
using System.Net.Http.Headers;
using System.Net.Http;
using SentinelLDK;

using System.Xml.Serialization;
using System.Web;

namespace LicenseLibraryProject.SentinelLDK
{
    public class RetrieveLicenseInfos
    {
        public string aId { get; set; }

        public string GroupActivationID { get; set; }

        public string keyid { get; set; }

        public string EID { get; set; }

        public string c2vp { get; set; }
    }

}
