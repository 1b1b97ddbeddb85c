/*
 * Requests license updates from the EMS server over HTTP. A C2V read from the default or a
 * specified key is sent with a product key as a bulk activation, and the response comes back as an
 * UpdateFromEMSResult. The instance owns an HttpClient, which each update call replaces and
 * Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using SentinelLDK;

using System.Threading.Tasks;
using System.Net;
using System.Xml.Serialization;
using System.Web;

namespace LicenseLibraryProject.SentinelLDK
{
    public class LicUpdate : IDisposable {

        public string UpdateFilesPath { get; set; }

        HttpClient updateClient;
        EmsProfile profile;

        public string c2v { get; set; }

        public string KeyId { get; set; }

        public String V2C { get; set; }

        public LicUpdate(EmsProfile emsProfile)
        {
            UpdateFilesPath = String.Empty;
            this.profile = emsProfile;
            this.updateClient = new HttpClient();
        }

        /// <summary>
        /// A null or empty KeyId reads from the default scope, and any other value reads from that
        /// specific key. The C2V text returned is whatever the extension's out parameter delivers.
        /// </summary>
        string GetC2VFile( string KeyId)
        {
            LicenseScope scope;
            if (KeyId == null || KeyId == String.Empty)
            {
                scope = new LicenseScopeDefault();
            }
            else
            {
                scope = new LicenseScopeSpecifiedKey(KeyId);
            }

            String c2v = String.Empty;
                HaspExtension.GetSpecifiedKeyC2vFile(scope, out c2v);
            
            return c2v;
        }


        public async Task<UpdateFromEMSResult> LicenseUpdateAsync(string c2v, string ProductKey)
        {
            try
            {
                // Replaces the previous client, disposing it first; because it is a fresh client,
                // the header below is added only once per call.
                updateClient.Dispose();
                updateClient = new HttpClient();

                string requestUrl = this.profile.EmsServerUrl + "/ems/api/v5/activations/bulkActivate";

                // The product key serves as the Basic credential: for key "ABC", "pkId:ABC"
                // encodes to "cGtJZDpBQkM=".
                string creds = "pkId:" + ProductKey;
                var byteArray = Encoding.UTF8.GetBytes(creds);

                var authentication = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
                updateClient.DefaultRequestHeaders.Authorization = authentication;
                updateClient.DefaultRequestHeaders.Add("Accept", "application/xml");

                List<RetrieveLicenseInfos> retrieveLicenseInfosList = new List<RetrieveLicenseInfos>();

                // ProductKey and c2v are inserted as raw text, so the key must contain no XML
                // markup and the C2V no "]]>", which would close the CDATA section early. The
                // request asks for one unit and keeps existing licenses.
                string contXml = "<bulkActivation><activationProductKeys><activationProductKey><activationQuantity>1</activationQuantity><pkId>" + ProductKey + "</pkId></activationProductKey></activationProductKeys><extnLDK><C2V><![CDATA[" + c2v + "]]></C2V><removeLicensesBeforeUpdates>false</removeLicensesBeforeUpdates></extnLDK></bulkActivation>";
                HttpContent content = null;
                content = new StringContent(contXml, Encoding.UTF8, "application/xml");

                var response = await updateClient.PostAsync(requestUrl, content).ConfigureAwait(false);

                // The body is read for any status code; a non-success status comes back with
                // Success false rather than as an exception.
                string updateContent = await response.Content.ReadAsStringAsync();
                return new UpdateFromEMSResult
                {
                    Success = response.IsSuccessStatusCode,
                    ReasonPhrase = response.ReasonPhrase,
                    StatusCode = response.StatusCode,
                    Content = updateContent

                };
               }
            
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Releases the current client, which is the one created by the last update call if any
        /// call ran.
        /// </summary>
        public void Dispose()
        {
            updateClient.Dispose();
        }
    }
}
