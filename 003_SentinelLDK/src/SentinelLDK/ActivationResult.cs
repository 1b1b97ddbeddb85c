using System.Net;

namespace SentinelLDK
{
    /// <summary>
    /// An object containing the result of a product key activation with the EMS server.
    /// </summary>
    public class ActivationResult
    {
        /// <summary>
        /// True if the activation succeeded.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// The content returned by the activation.
        /// </summary>
        public string? Content { get; set; }

        /// <summary>
        /// The reason phrase describing the result.
        /// </summary>
        public string? ReasonPhrase { get; set; }

        /// <summary>
        /// The HTTP status code returned by the EMS server.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }
    }
}
