/*
 * Holds one EMS update response: LicUpdate sets Success from the HTTP status and copies the reason
 * phrase, status code and body.
 */
using System.Net.Http.Headers;
using System.Net.Http;
using SentinelLDK;

using System.Net;
using System.Xml.Serialization;
using System.Web;


namespace LicenseLibraryProject.SentinelLDK
{
    public class UpdateFromEMSResult
    {
        public bool Success { get; set; }

        public string Content { get; set; }

        public string ReasonPhrase { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
