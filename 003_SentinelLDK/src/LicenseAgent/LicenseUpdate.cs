/*
 * Updates the license on a protection key through EMS: it reads the key's C2V, sends it together
 * with a product key, and applies the update string that comes back. Execute first requires the
 * license manager service to be running, then blocks on LicenseUpdateFromEMSAsync. That method
 * picks the key scope from KeyId, reads the C2V, lets LicUpdate handle the EMS exchange and
 * applies the parsed update with Hasp.Update. Every path writes into the shared result field,
 * which Execute creates before the async work and returns afterwards. Two further private routines
 * work directly over HTTP: one posts a bulk activation, the other searches existing activations
 * and applies the stored update whose key ID matches KeyId.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Aladdin.HASP;
using LicenseAgent;
using LicenseLibraryProject.SentinelLDK;

namespace LicenseAgent
{
    class LicenseUpdate : Operation
    {
        /// <summary>
        /// Product key sent to EMS; the direct HTTP routines also use it as the Basic credential.
        /// </summary>
        public string ProductKey { get; set; }
        /// <summary>
        /// Optional target key; null or empty selects the default scope. The constructor does not
        /// set it, so callers assign it after construction.
        /// </summary>
        public string KeyId { get; set; }
        /// <summary>
        /// LicenseUpdateFromEMSAsync replaces this before it is used, so the local scope set in the
        /// constructor only lasts until then.
        /// </summary>
        SentinelLDK.LicenseScope scope;
        private SentinelLDK.EmsProfile profile;

        public LicenseUpdate(string pk)
        {
            ProductKey = pk;
            scope = new SentinelLDK.LicenseScopeLocal();
            if (Config.Current is not null)
            {
                profile = new SentinelLDK.EmsProfile { EmsServerUrl = Config.Current.EmsServerUrl };
            }
            else
            {
                profile = new SentinelLDK.EmsProfile { EmsServerUrl = "https://ems.licensing.example" };
            }
        }

        public OperationResult result { get; set; }

        /// <summary>
        /// Input is recorded before any check, so it appears even in early failures. ErrorCode 6
        /// marks an environment problem here and also when the C2V cannot be read.
        /// </summary>
        public override OperationResult Execute()
        {
            result = new OperationResult();
            result.Input = new Dictionary<string, object> { { "EmsServerUrl", profile.EmsServerUrl }, { "ProductKey", ProductKey }, { "KeyId", KeyId } };

            if (!IsSystemReady())
            {
                result.Success = false;
                result.ErrorCode = 6;
                result.Error = "Sentinel run-time environment installed incorrectly";
                return result;
            }

            // Blocks until the async update finishes; everything the caller sees is written into
            // result by that method.
            LicenseUpdateFromEMSAsync().GetAwaiter().GetResult();

            return result;
        }

        /// <summary>
        /// ErrorCode mapping: 6 when no C2V can be read, 3 when offline, 4 when EMS reports error
        /// 831, and 1 when the error body cannot be parsed. A successful EMS call ends with
        /// ErrorCode 0 even if parsing or applying the update fails; those outcomes show only in
        /// Success and Error.
        /// </summary>
        private async Task LicenseUpdateFromEMSAsync()
        {
            if (KeyId == null || KeyId == string.Empty)
            {
                scope = new SentinelLDK.LicenseScopeDefault();
            }
            else
            {
                scope = new SentinelLDK.LicenseScopeSpecifiedKey(KeyId);
            }

            string c2v = string.Empty;
            // Reads the C2V of the key selected by scope; this is the text sent to EMS in the
            // update request.
            HaspStatus status = SentinelLDK.HaspExtension.GetSpecifiedKeyC2vFile(scope, out c2v);

            if (status != HaspStatus.StatusOk)
            {
                result.Success = false;
                result.ErrorCode = 6;
                result.Error = "Can not get the correct c2vp file";
                return;

            }

            if (CheckForInternetConnection())
            {

                // LicUpdate is disposed when the block ends, including on the early return after a
                // successful call.
                using (var licUpdate = new LicenseLibraryProject.SentinelLDK.LicUpdate(profile))
                {
                    LicenseLibraryProject.SentinelLDK.UpdateFromEMSResult uResult = new LicenseLibraryProject.SentinelLDK.UpdateFromEMSResult();
                    uResult.Success = true;
                    // The Success value preset above is replaced by the awaited result.
                    uResult = await licUpdate.LicenseUpdateAsync(c2v, ProductKey).ConfigureAwait(false);
                    result.Success = uResult.Success;

                    string v2cp = string.Empty;
                    if (uResult.Success)
                    {
                        // Only the first licenseKey/key in the reply is extracted; if it is
                        // absent, the update is reported as missing.
                        if (ParseUpdateResponseContent(uResult.Content, out v2cp))
                        {
                            // outputFile is the static switch from Operation and is true by
                            // default, so the raw reply is saved as updateV2cp.xml in the working
                            // directory before the update is applied.
                            if (outputFile)
                                File.WriteAllText("updateV2cp.xml", uResult.Content, Encoding.UTF8);

                            string applyResult = string.Empty;
                            // Hasp.Update applies the extracted update; when its status is not
                            // StatusOk, the status name becomes Error.
                            HaspStatus updateStatus = Hasp.Update(v2cp, ref applyResult);
                            result.Success = updateStatus == HaspStatus.StatusOk;
                            if (updateStatus == HaspStatus.StatusOk)
                            {
                                result.Success = true;
                                result.Output = new Dictionary<string, object> { { "V2C", v2cp } };
                            }
                            else
                            {
                                result.Success = false;
                                result.Error = updateStatus.ToString();
                            }
                            result.ErrorCode = 0;
                        }
                        else
                        {
                            result.Success = false;
                            result.Error = "No v2cp file";
                        }

                        // Output is rebuilt with the C2V, KeyId and extracted update text whatever
                        // the parse or apply outcome, replacing the V2C-only dictionary set above.
                        // v2cp is empty when parsing failed.
                        result.Output = new Dictionary<string, object>
                        {
                            { "C2V",c2v },
                            { "KeyId",KeyId },
                            { "V2C",v2cp}
                        };
                        result.ErrorCode = 0;
                        return;

                    }
                    else
                    {
                        // On an unsuccessful EMS call the reason phrase becomes Error, unless the
                        // error handling below replaces it.
                        result.Error = uResult.ReasonPhrase;
                    }

                    string errorMsg;
                    // The error code parsed from the reply drives ErrorCode: 831 gives ErrorCode 4
                    // with a fixed message, 0 is treated as unparseable content and gives
                    // ErrorCode 1, and any other value leaves ErrorCode at 0 with the reason
                    // phrase as Error.
                    int errorcodeInfo = Activation.GetErrorInfoFromActivationResponse(uResult.Content, out errorMsg);
                    if (errorcodeInfo == 831)
                    {
                        result.ErrorCode = 4;
                        result.Error = "No Update for this key.";
                    }
                    else if (errorcodeInfo == 0)//cannot parse content
                    {
                        result.ErrorCode = 1;
                    }
                }
            }
            else
            {
                result.Success = false;
                result.ErrorCode = 3;
                result.Error = "Internet connection is required for online activation.";
            }
        }

        /// <summary>
        /// Posts a bulkActivate request for one unit of ProductKey. The C2V is embedded in a CDATA
        /// section with removeLicensesBeforeUpdates set to false, and the request authenticates as
        /// user pkId with the product key as password. A 2xx reply goes through the same parse,
        /// optional file write and Hasp.Update as LicenseUpdateFromEMSAsync. A non-2xx reply puts
        /// the status code name in Error. When offline, the method returns without touching result.
        /// </summary>
        private async Task LicenseUpdateAsync(string c2v)
        {
            if (CheckForInternetConnection())
            {

                using HttpClient activeClient = new HttpClient();
                string url = profile.EmsServerUrl + "/ems/api/v5/activations/bulkActivate";
                string up = "pkId:" + ProductKey;
                var authToken = Encoding.UTF8.GetBytes(up);
                AuthenticationHeaderValue ahv = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(authToken));
                activeClient.DefaultRequestHeaders.Authorization = ahv;
                activeClient.DefaultRequestHeaders.Add("Accept", "application/xml");

                List<RetrieveLicenseInfos> aIds = new List<RetrieveLicenseInfos>();

                string b64c2vp = @"<bulkActivation><activationProductKeys><activationProductKey><activationQuantity>1</activationQuantity><pkId>" + ProductKey +
                    "</pkId></activationProductKey></activationProductKeys><extnLDK><C2V><![CDATA[" + c2v +
                    "]]></C2V><removeLicensesBeforeUpdates>false</removeLicensesBeforeUpdates></extnLDK></bulkActivation>";
                using HttpContent content = new StringContent(b64c2vp, Encoding.UTF8, "application/xml");
                using HttpResponseMessage activeResponse = await activeClient.PostAsync(url, content).ConfigureAwait(false);

                string updateContent = await activeResponse.Content.ReadAsStringAsync();
                if (activeResponse.IsSuccessStatusCode)
                {
                    string v2cp = string.Empty;
                    if (ParseUpdateResponseContent(updateContent, out v2cp))
                    {
                        if (outputFile)
                            File.WriteAllText("updateV2cp.xml", updateContent, Encoding.UTF8);

                        string applyResult = string.Empty;
                        HaspStatus status = Hasp.Update(v2cp, ref applyResult);
                        result.Success = status == HaspStatus.StatusOk;
                        if (status == HaspStatus.StatusOk)
                        {
                            result.Success = true;
                            result.Output = new Dictionary<string, object> { { "V2C", v2cp } };
                        }
                        else
                        {
                            result.Success = false;
                            result.Error = status.ToString();
                        }
                        result.ErrorCode = 0;
                    }
                    else
                    {
                        result.Success = false;
                        result.Error = "No v2cp file";
                    }
                }
                else
                {
                    result.Success = false;
                    result.Error = activeResponse.StatusCode.ToString();
                }
            }
        }

        /// <summary>
        /// Finds the existing activations for ProductKey and fetches each one by group activation
        /// ID to get its stored update and key ID. It then applies the update of every activation
        /// whose key ID equals KeyId. If the search finds no activations, ErrorCode 1 is set and
        /// nothing is fetched. If the search response is not 2xx, the list stays empty, the loops
        /// do nothing and result is left as it was.
        /// </summary>
        private async Task RetrieveV2CPAsync()
        {
            if (CheckForInternetConnection())
            {

                using HttpClient searchClient = new HttpClient();
                string url = profile.EmsServerUrl + "/ems/api/v5/activations?productkey=" + ProductKey;
                string up = "pkId:" + ProductKey;
                var authToken = Encoding.UTF8.GetBytes(up);
                AuthenticationHeaderValue ahv = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(authToken));

                List<RetrieveLicenseInfos> aIds = new List<RetrieveLicenseInfos>();

                try
                {
                    searchClient.DefaultRequestHeaders.Authorization = ahv;
                    searchClient.DefaultRequestHeaders.Add("Accept", "application/xml");
                    using HttpResponseMessage SearchResponse = await searchClient.GetAsync(url).ConfigureAwait(false);
                    string consoleInfos = await SearchResponse.Content.ReadAsStringAsync();
                    if (SearchResponse.IsSuccessStatusCode)
                    {
                        ParseSearchActivationResponseContent(consoleInfos, out aIds);
                        if (aIds.Count == 0)                       //no activation
                        {
                            result.Success = false;
                            result.Error = "No Activation for this Product Key.";
                            result.ErrorCode = 1;
                            return;
                        }

                    }
                    searchClient.Dispose();

                    using HttpClient getClient = new HttpClient();
                    getClient.DefaultRequestHeaders.Authorization = ahv;
                    getClient.DefaultRequestHeaders.Add("Accept", "application/xml");
                    // Each activation is fetched in turn with the same credentials; a non-2xx
                    // reply leaves that entry's c2vp and keyid as they were.
                    foreach (var GetInfos in aIds)
                    {
                        string groupActivationID = GetInfos.GroupActivationID;
                        string url1 = profile.EmsServerUrl + "/ems/api/v5/activations/" + groupActivationID;
                        using HttpResponseMessage GetActivationResponse = await getClient.GetAsync(url1).ConfigureAwait(false);
                        string console0 = await GetActivationResponse.Content.ReadAsStringAsync();
                        if (GetActivationResponse.IsSuccessStatusCode)
                        {
                            string c2v = string.Empty;
                            string keyId = string.Empty;
                            ParseGetActivationResponseContent(console0, out c2v, out keyId);
                            GetInfos.c2vp = c2v;
                            GetInfos.keyid = keyId;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
               

                // Key IDs come from each activation's keyFileName; when several entries match, the
                // last one's status decides result.
                foreach (var stInfo in aIds)
                {
                    if (stInfo.keyid == KeyId)                                                                                                                                     //update license
                    {
                        result.Output = new Dictionary<string, object> { { "V2C", stInfo.c2vp } };
                        string applyResult = string.Empty;
                        HaspStatus status = Hasp.Update(stInfo.c2vp, ref applyResult);
                        result.Success = status == HaspStatus.StatusOk;
                        if (status == HaspStatus.StatusOk)
                        {
                            result.Success = true;
                        }
                        else
                        {
                            result.Success = false;
                            result.Error = status.ToString();
                        }
                        result.ErrorCode = 0;
                    }
                }

            }
            else
            {
                result.Success = false;
                result.ErrorCode = 3;
                result.Error = "Internet connection is required for online activation.";
            }
        }

        /// <summary>
        /// Returns 1 when the activations root exists, even with no activation children, and 0 when
        /// the root is missing or the XML does not parse. Every activation element adds an entry;
        /// if groupActivationId or aId is absent, that field keeps its default.
        /// </summary>
        public int ParseSearchActivationResponseContent(string Response, out List<RetrieveLicenseInfos> infos)
        {

            infos = new List<RetrieveLicenseInfos>();
            try
            {
                var document = XDocument.Parse(Response);
                var activations = document.Element("activations");
                if (activations != null)
                {
                    var activationNodes = activations.Elements("activation").ToList();
                    var count = activationNodes.Count;
                    foreach (var activationNode in activationNodes)
                    {
                        RetrieveLicenseInfos infos0 = new RetrieveLicenseInfos();
                        var groupActivationIdNode = activationNode.Element("groupActivationId");
                        if (groupActivationIdNode != null)
                            infos0.GroupActivationID = groupActivationIdNode.Value;

                        var aIdNode = activationNode.Element("aId");
                        if (aIdNode != null)
                            infos0.aId = aIdNode.Value;

                        infos.Add(infos0);
                    }

                    return 1;
                }

                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads activation/licenseKeys/licenseKey. The key text is HTML-decoded into c2vp, and
        /// keyFileName minus its last extension becomes keyId: 12345.v2c gives 12345, and a.b.v2c
        /// gives a.b. A file name without a dot leaves keyId empty. Returns 1 once licenseKeys is
        /// found, even if licenseKey or its children are missing.
        /// </summary>
        public int ParseGetActivationResponseContent(string Response, out string c2vp, out string keyId)
        {
            c2vp = string.Empty;
            keyId = string.Empty;
            try
            {
                var document = XDocument.Parse(Response);
                var actNode = document.Element("activation");
                if (actNode != null)
                {
                    var licNode = actNode.Element("licenseKeys");
                    if (licNode != null)
                    {
                        var keyNode = licNode.Element("licenseKey");
                        if (keyNode != null)
                        {
                            var cnode = keyNode.Element("key");
                            if (cnode != null)
                            {
                                c2vp = HttpUtility.HtmlDecode(cnode.Value.ToString());
                            }

                            var knode = keyNode.Element("keyFileName");
                            if (knode != null)
                            {
                                string temp = knode.Value.ToString();
                                int seg = temp.LastIndexOf('.');
                                if (seg != -1)
                                    keyId = temp.Substring(0, seg);
                            }
                        }
                        return 1;
                    }
                    else return 0;
                }
                else return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns true only when activations/activation/licenseKeys/licenseKey/key exists. It
        /// takes the first element at each level and uses the key text without HTML decoding. Every
        /// other outcome, including invalid XML, returns false with v2cp empty.
        /// </summary>
        public bool ParseUpdateResponseContent(string updateContent, out string v2cp)
        {
            v2cp = string.Empty;
            try
            {
                var document = XDocument.Parse(updateContent);
                var actNode = document.Element("activations");
                if (actNode != null)
                {
                    var activNode = actNode.Element("activation");
                    if (activNode != null)
                    {
                        var licNode = activNode.Element("licenseKeys");
                        if (licNode != null)
                        {
                            var keyNode = licNode.Element("licenseKey");
                            if (keyNode != null)
                            {
                                var cnode = keyNode.Element("key");
                                if (cnode != null)
                                {
                                    v2cp = cnode.Value.ToString();
                                    return true;
                                }

                            }
                        }
                    }
                    else return false;
                }
                else return false;
            }
            catch
            {
                return false;
            }
            return false;
        }
    }
}
