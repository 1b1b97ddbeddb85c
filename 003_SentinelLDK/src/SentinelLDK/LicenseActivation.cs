using System.Net.Http.Headers;
using System.Text;
using Aladdin.HASP;

namespace SentinelLDK
{
    /// <summary>
    /// An object used to activate a product key with the EMS server.
    /// </summary>
    /// <remarks>
    /// This class is used to activate a product key so it can be applied onto the dongle/hasp key.
    /// </remarks>
    public class LicenseActivation : IDisposable
    {
        /// <summary>
        /// The path to save the activation files, including activation XML and auth file.
        /// </summary>
        public string ActivationFilesPath { get; set; }
        /// <summary>
        /// The fingerprint of the dongle/HASP key retrieved from the license manager.
        /// </summary>
        /// <remarks>
        /// The fingerprint of the dongle/HASP key will contain keyID, productKey key id, keyID build version, License manager build version and C2V string.
        /// This is useful when moving the dongle/HASP key from a host to another host.
        /// </remarks>
        public string? Fingerprint{ get; set; }
        /// <summary>
        /// KeyId and V2C are not read or set anywhere in this class.
        /// </summary>
        public string? KeyId { get; set; }
        public string? V2C { get; set; }

        private HttpClient? client;
        private EmsProfile profile;
        private string activationInput = string.Empty;

        /// <summary>
        /// Constructor where the EMS server profile will be specified for connecting to the EMS server.
        /// </summary>
        /// <param name="emsProfile">The profile of the EMS server.</param>
        public LicenseActivation(EmsProfile emsProfile)
        {
            this.ActivationFilesPath = string.Empty;
            profile = emsProfile;
            client = new HttpClient();
        }

        /// <summary>
        /// The feature ID is used only to create a Hasp object; the fingerprint itself is read from
        /// the local scope and not from that object.
        /// </summary>
        public static string GetFingerPrint(int featureId)
        {
            string xmlOutData = null;
            using (Hasp hasp = new Hasp(new HaspFeature(featureId)))
            {
                LicenseScopeLocal scope = new LicenseScopeLocal();
                if (Hasp.GetInfo(scope.Scope, Hasp.Fingerprint, VendorCode.Code, ref xmlOutData) == HaspStatus.StatusOk)
                {
                    return xmlOutData;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Posts the fingerprint as the C2V to the bulkActivate endpoint for a quantity of 1, using
        /// Basic auth in the form "pkId:&lt;productKey&gt;".
        /// </summary>
        async Task<ActivationResult> Activate(string fingerprint, string productKey)
        {
            string strUrl = $"{profile.EmsServerUrl}/ems/api/v5/activations/bulkActivate";

            // The product key is inserted into the XML without escaping, and a fingerprint that
            // contained "]]>" would end the CDATA section early.
            this.activationInput = $"<bulkActivation><activationProductKeys><activationProductKey><activationQuantity>1</activationQuantity><pkId>{productKey}</pkId></activationProductKey></activationProductKeys><extnLDK><C2V><![CDATA[{fingerprint}]]></C2V><removeLicensesBeforeUpdates>false</removeLicensesBeforeUpdates></extnLDK></bulkActivation>";

            HttpContent c = new StringContent(this.activationInput, Encoding.UTF8, "application/xml");
            try
            {
                string authKey = $"pkId:{productKey}";
                AuthenticationHeaderValue auth = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(authKey)));

                client.DefaultRequestHeaders.Authorization = auth;
                // Add appends a value to the shared default headers, so every further call on the
                // same instance adds another Accept value.
                client.DefaultRequestHeaders.Add("Accept", "application/xml");

                HttpResponseMessage response = await client.PostAsync(strUrl, c).ConfigureAwait(false);
                string responseString = await response.Content.ReadAsStringAsync();

                return new ActivationResult
                {
                    Success = response.IsSuccessStatusCode,
                    ReasonPhrase = response.ReasonPhrase,
                    StatusCode = response.StatusCode,
                    Content = responseString
                };
            }
            catch(Exception ex)
            {
                // After an exception the client is disposed, so this instance cannot send another
                // request, and Dispose will run on it again later.
                client.Dispose();
                return new ActivationResult
                {
                    Success = false,
                    ReasonPhrase = ex.Source,
                    Content = ex.Message
                };
            }
        }

        private FeatureCollection? GetHaspInfo()
        {
            string xmlInData = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                "<haspformat root=\"hasp_info\"> " +
                                "<feature> " +
                                " <attribute name=\"id\" />" +
                                "  <element name=\"license\" /> " +
                                "</feature>" +
                                "</haspformat>";
            string xmlOutData = null;
            LicenseScopeLocal scope = new LicenseScopeLocal();
            if (Hasp.GetInfo(scope.Scope, xmlInData, VendorCode.Code, ref xmlOutData) == HaspStatus.StatusOk)
            {
                xmlOutData = xmlOutData.Replace("\n", "\r\n");
                return XmlExtension.Parse<FeatureCollection>(xmlOutData);
            }
            return null;
        }
        /// <summary>
        /// Activates and generates an activation string for the product key given. This will execute an HTTP POST for EMS authentication.
        /// </summary>
        /// <param name="featureId">The feature ID given from a hasp license or dongle.</param>
        /// <param name="productKey">The product key string for a product.</param>
        /// <returns>An ActivationResult object containing the activation information.</returns>
        /// <example>
        /// <code>
        /// var task = activationObj.ActivateProduct(1, "productKey")
        ///                         .ContinueWith((t) => {
        ///                             string data = t.Result.Content;
        ///                         });
        /// </code>
        /// </example>
        public async Task<ActivationResult> ActivateProduct(int featureId, string productKey)
        {
            var result = new ActivationResult()
            {
                Success = true
            };

            string fingerprintStr = string.Empty;
            // The first fingerprint obtained is cached on the instance and reused for every later
            // activation, whatever feature ID is passed in.
            if (String.IsNullOrEmpty(this.Fingerprint))
            {
                fingerprintStr = GetFingerPrint(featureId);
                if (string.IsNullOrEmpty(fingerprintStr))
                {
                    return new ActivationResult
                    {
                        Success = false,
                        ReasonPhrase = "Failed to generate fingerprint."
                    };
                }

                this.Fingerprint = fingerprintStr;
            }
            else
            {
                fingerprintStr = this.Fingerprint;
            }

            result = await Activate(fingerprintStr, productKey).ConfigureAwait(false);
            if (result.Success)
            {
                // On success Content holds only the decoded activation string, which is empty if
                // the response had no key element.
                var activationString = HaspExtension.GetActivationString(result.Content);

                return new ActivationResult
                {
                    Success = result.Success,
                    Content = activationString
                };
            }
            else
            {
                // A 401 is reported as a wrong product key; every other failure passes the
                // server's response text back as the reason phrase.
                if (result.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    return new ActivationResult
                    {
                        Success = false,
                        ReasonPhrase = "Incorrect Product Key.",
                    };
                }
                else if (result.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    return new ActivationResult
                    {
                        Success = false,
                        ReasonPhrase = result.Content ?? string.Empty

                    };
                }
                else
                {
                    return new ActivationResult
                    {
                        Success = false,
                        ReasonPhrase = result.Content ?? string.Empty
                    };
                }
            }
        }

        /// <summary>
        /// Dispose the object and its members to prevent errors from occuring.
        /// </summary>
        public void Dispose()
        {
            client.Dispose();
        }
    }

}
