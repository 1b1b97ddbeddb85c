/*
 * Looks up the product keys that belong to an entitlement ID on the EMS server and returns their
 * pkId values. The constructor takes the server URL from Config.Current, which Program.Main loads
 * at start-up, and falls back to a built-in URL when there is no configuration. Execute blocks on
 * GetPKsByEIDAsync, which checks connectivity, sends an authenticated GET and passes a successful
 * XML body to GetPKsFromResponseContent. The helper's returnCode (0 for success, 1 for failure)
 * decides whether the OperationResult carries the key list or the failure text.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;

namespace LicenseAgent
{
    class GetEntitlement : Operation
    {
        /// <summary>
        /// Entitlement ID; it is placed in the request URL and is also used as the Basic
        /// credential.
        /// </summary>
        public string EID { get; set; }
        private SentinelLDK.EmsProfile profile;

        public OperationResult result { get; set; }

        public GetEntitlement(string eid)
        {
            EID = eid;
            if (Config.Current is not null)
            {
                profile = new SentinelLDK.EmsProfile { EmsServerUrl = Config.Current.EmsServerUrl };
            }
            else
            {
                profile = new SentinelLDK.EmsProfile { EmsServerUrl = "https://ems.licensing.example" };
            }
        }

        /// <summary>
        /// Returns returnCode 0 and the pkId list only for a 2xx response. A connectivity failure,
        /// a non-2xx status and any thrown exception all give returnCode 1. returnMsg holds the raw
        /// response body even on success, the exception message if the request throws, or a fixed
        /// text when the machine is offline.
        /// </summary>
        private async Task<GetPKSResult> GetPKsByEIDAsync()
        {
            GetPKSResult getPKSResult = new GetPKSResult();
            if (CheckForInternetConnection())
            {
                HttpClient searchClient = new HttpClient();
                string url = profile.EmsServerUrl + "/ems/api/v5/entitlements/eId=" + EID;
                // The Basic credentials are user name "eId" with the entitlement ID as password;
                // for example, EID ABC is sent as the Base64 of "eId:ABC".
                string up = "eId:" + EID;
                var authToken = Encoding.UTF8.GetBytes(up);
                AuthenticationHeaderValue ahv = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(authToken));

                try
                {
                    searchClient.DefaultRequestHeaders.Authorization = ahv;
                    searchClient.DefaultRequestHeaders.Add("Accept", "application/xml");
                    HttpResponseMessage SearchResponse = await searchClient.GetAsync(url).ConfigureAwait(false);

                    string content = await SearchResponse.Content.ReadAsStringAsync();
                    getPKSResult.returnMsg = content;

                    if (SearchResponse.IsSuccessStatusCode)
                    {
                        getPKSResult.returnCode = 0;
                        List<string> pksinfos;
                        GetPKsFromResponseContent(content, out pksinfos);
                        getPKSResult.pks = pksinfos;
                    }
                    else
                    {
                        getPKSResult.returnCode = 1;
                    }
                    // The client is not in a using block, so it is disposed here on the normal
                    // path and again in the catch block.
                    searchClient.Dispose();
                }
                catch (Exception ex)
                {
                    searchClient.Dispose();
                    getPKSResult.returnCode = 1;
                    getPKSResult.returnMsg = ex.Message;
                    return getPKSResult;
                }
            }
            else
            {
                getPKSResult.returnCode = 1;
                getPKSResult.returnMsg = "Internet error";
            }
            return getPKSResult;
        }

        /// <summary>
        /// Walks entitlement/productKeys/productKey/pkId and collects the text of each pkId;
        /// product keys without a pkId child are skipped. Returns 1 once productKeys is found, even
        /// if it holds no keys, and 0 when the root or productKeys is missing or the XML does not
        /// parse. pks is a new and possibly empty list in every case.
        /// </summary>
        public int GetPKsFromResponseContent(string Response, out List<string> pks)
        {

            pks = new List<string>();
            try
            {
                var document = XDocument.Parse(Response);
                var entitlement = document.Element("entitlement");
                if (entitlement is not null)
                {
                    var pkNode = entitlement.Element("productKeys");
                    if (pkNode is not null)
                    {
                        var productKeyNodes = pkNode.Elements("productKey").ToList();
                        var count = productKeyNodes.Count;
                        foreach (var productKeyNode in productKeyNodes)
                        {
                            LicenseLibraryProject.SentinelLDK.RetrieveLicenseInfos infos = new LicenseLibraryProject.SentinelLDK.RetrieveLicenseInfos();
                            var pkIDNode = productKeyNode.Element("pkId");
                            if (pkIDNode is not null)
                            {
                                pks.Add(pkIDNode.Value);
                            }
                        }
                        return 1;
                    }
                    else return 0;
                }
                else return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public override OperationResult Execute()
        {
            result = new OperationResult();
            result.Success = true;
            result.Input = new Dictionary<string, object> { { "EmsServerUrl", profile.EmsServerUrl }, { "EID", EID } };

            GetPKSResult getPKSResult = new GetPKSResult();
            // Blocks the caller until the lookup finishes; the awaited GET uses
            // ConfigureAwait(false), so its continuation does not need the calling context.
            getPKSResult = this.GetPKsByEIDAsync().GetAwaiter().GetResult();

            // The parser's return value is not checked, so a 2xx body without the expected
            // elements still succeeds with an empty pks list.
            if (getPKSResult.returnCode != 0)
            {
                result.Success = false;
                result.Error = getPKSResult.returnMsg;
                return result;
            }
            result.Success = true;
            result.ErrorCode = 0;
            result.Output = new Dictionary<string, object> { { "pks", getPKSResult.pks } };

            return result;
        }

    }
}
