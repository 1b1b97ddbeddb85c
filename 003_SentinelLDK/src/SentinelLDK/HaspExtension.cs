using Aladdin.HASP;
using System.ServiceProcess;
using System.Web;
using System.Xml.Linq;

namespace SentinelLDK
{
    /// <summary>
    /// A static class with extension methods to assist with the parsing of data.
    /// </summary>
    public static class HaspExtension
    {
        /// <summary>
        /// Parses XML data of hasp information to retrieve the HASP ID.
        /// </summary>
        /// <param name="haspInfoXml">String object with the XML data.</param>
        /// <returns>The HASP ID as a string value; returns an empty string if a HASP ID could not be found.</returns>
        public static string GetHaspId(string haspInfoXml)
        {
            // Each step returns an empty string rather than throwing when an element is absent,
            // but a string that is not well-formed XML still makes XDocument.Parse throw.
            XElement xKeyspecNode;
            XElement xHaspInfoNode = XDocument.Parse(haspInfoXml).Element("hasp_info");
            if (xHaspInfoNode != null && (xKeyspecNode = xHaspInfoNode.Element("keyspec")) != null)
            {
                // The ID is the text of hasp_info/keyspec/hasp/haspid; a keyspec with no hasp
                // child gives an empty string.
                XElement xHaspNode = xKeyspecNode.Element("hasp");
                XElement xHaspIdNode = xHaspNode?.Element("haspid");
                if (xHaspIdNode != null)
                {
                    return xHaspIdNode.Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Parses XML data of hasp information to retrieve the HASP License KEY ID.
        /// </summary>
        /// <param name="haspInfoXml">String object with the XML data.</param>
        /// <returns>The HASP License KEY ID as a string value; returns an empty string if a HASP License KEY ID could not be found.</returns>
        public static string GetKeyId(string haspInfoXml)
        {
            XElement xHaspscopeNode;
            XElement xHaspInfoNode = XDocument.Parse(haspInfoXml).Element("hasp_info");
            // Unlike GetHaspId, this reads the id attribute of hasp_info/haspscope/vendor/hasp
            // rather than an element's text.
            if (xHaspInfoNode != null && (xHaspscopeNode = xHaspInfoNode.Element("haspscope")) != null)
            {
                XElement xVendorNode = xHaspscopeNode.Element("vendor");
                XElement xHaspNode = xVendorNode?.Element("hasp");
                if (xHaspNode != null)
                {
                    // The explicit string cast returns null when the hasp element has no id
                    // attribute, so callers can get null here as well as an empty string.
                    return (string)xHaspNode.Attribute("id");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Retrieves properties of a license from XML data of hasp information.
        /// </summary>
        /// <param name="haspInfoXml">String object with the XML data.</param>
        /// <returns>A LicenseProperties object containing available license information; null if no licensing information was found in the XML data.</returns>
        public static LicenseProperties GetLicenseProperties(string haspInfoXml)
        {
            XElement xElement;
            XElement xHaspInfoNode = XDocument.Parse(haspInfoXml).Element("hasp_info");
            // Only the first feature element is read; any later features in the same XML are
            // ignored.
            if (xHaspInfoNode != null && (xElement = xHaspInfoNode.Element("feature")) != null)
            {
                XElement xAttrLicenceNode = xElement.Element("license");
                if (xAttrLicenceNode != null)
                {
                    LicenseProperties licenseProperties = new LicenseProperties();
                    // The license type is read from a nested license element, whereas GetLicenses
                    // reads it from license_type.
                    XElement xElement2 = xAttrLicenceNode.Element("license");
                    if (xElement2 != null)
                    {
                        licenseProperties.Type = xElement2.Value;
                    }
                    XElement xElement3 = xAttrLicenceNode.Element("exp_date");
                    // Numeric fields that are missing or not valid integers keep their default of
                    // 0, so 0 cannot be told apart from an absent value.
                    if (xElement3 != null && int.TryParse(xElement3.Value, out var result))
                    {
                        licenseProperties.ExpirationDate = result;
                    }
                    XElement xElement4 = xAttrLicenceNode.Element("time_start");
                    if (xElement4 != null && int.TryParse(xElement4.Value, out var result2))
                    {
                        licenseProperties.TimeStart = result2;
                    }
                    XElement xElement5 = xAttrLicenceNode.Element("total_time");
                    if (xElement5 != null && int.TryParse(xElement5.Value, out var result3))
                    {
                        licenseProperties.TotalTime = result3;
                    }
                    return licenseProperties;
                }
            }
            // Returns null, not an empty object, when there is no feature/license, so callers must
            // check for null.
            return null;
        }

        /// <summary>
        /// Parses XML data from the EMS server after a successful product activation to obtain an activation string.
        /// The activation string will be needed to apply the license onto the dongle.
        /// </summary>
        /// <param name="activationXml">The XML data from EMS server.</param>
        /// <returns>The activation string; returns an empty string if no activation string could be found.</returns>
        public static string GetActivationString(string activationXml)
        {
            XElement xActivationNode;
            // The expected path is activations/activation/licenseKeys/licenseKey/key, and only the
            // first entry at each level is used.
            XElement xActivationsNode = XDocument.Parse(activationXml).Element("activations");
            if (xActivationsNode != null && (xActivationNode = xActivationsNode.Element("activation")) != null)
            {
                XElement xLicenseKeysNode = xActivationNode.Element("licenseKeys");
                XElement xLicenseKeyNode = xLicenseKeysNode?.Element("licenseKey");
                XElement xKeyNode = xLicenseKeyNode?.Element("key");
                if (xKeyNode != null)
                {
                    // The text is HTML-decoded because the key content arrives entity-escaped;
                    // FirstNode is taken as it is, so a key element with no child node would fail
                    // here.
                    return HttpUtility.HtmlDecode(xKeyNode.FirstNode.ToString());
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Retrieves the avaliable features provided by the license manager that is specified in the provided scope.
        /// This is achieved by querying the license manager and parsing the XML that is returned.
        /// </summary>
        /// <param name="scope">The scope containing the license manager(s) to be queried. The datatype of this parameter is LicenseScope, so any of its child objects such as LicenseScopeDefault LicenseScopeLocal LicenseScopeRemote or LicenseScopeSpecifiedKey can be used.</param>
        /// <param name="coll">The FeatureCollection object containing the parsed feature information.</param>
        /// <returns>The status of the operation as a HaspStatus.</returns>
        public static HaspStatus GetAvailableFeatures(LicenseScope scope, out FeatureCollection coll)
        {
            // The format asks only for the feature id attribute and the license element, so the
            // parsed FeatureCollection holds nothing more than that.
            string xFormat = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspformat root=\"hasp_info\"> <feature>  <attribute name=\"id\" />  <element name=\"license\" /> </feature></haspformat>";
            string xmlOutData = null;
            HaspStatus status = Hasp.GetInfo(scope.Scope, xFormat, VendorCode.Code, ref xmlOutData);
            if (status == HaspStatus.StatusOk)
            {
                coll = XmlExtension.Parse<FeatureCollection>(xmlOutData);
                return status;
            }
            // On any non-OK status the out collection is null, so callers must test the returned
            // status before using it.
            coll = null;
            return status;
        }

        /// <summary>
        /// Retrieves the C2V string given a scope, typically a SpecifiedKey scope. The C2V string will then need to be written to a file then uploaded to the EMS server.
        /// </summary>
        /// <param name="scope">The LicenseScope object containing the specified key to gather the C2V string from.</param>
        /// <param name="c2v">The C2V string.</param>
        /// <returns>The status of the read operation as a HaspStatus; HaspStatus.StatusOk if the read operation succeeded, otherwise one of the HaspStatus error codes.</returns>
        public static HaspStatus GetSpecifiedKeyC2vFile(LicenseScope scope, out string c2v)
        {
            // The updateinfo format makes GetInfo return the C2V data itself rather than an XML
            // report.
            string xFormat = " <haspformat format=\"updateinfo\"/>";
            // The out string stays empty unless GetInfo returns StatusOk.
            c2v = string.Empty;
            string xmlOutData = null;
            HaspStatus result = Hasp.GetInfo(scope.Scope, xFormat, VendorCode.Code, ref xmlOutData);
            if (result == HaspStatus.StatusOk)
            {
                c2v = xmlOutData;
            }
            return result;
        }

        /// <summary>
        /// Retrieves available licenses provided by the specified license manager.
        /// </summary>
        /// <param name="scope">The license manager to be queried.</param>
        /// <returns>A list of LicenseData objects, one for each license; null if the license manager could not be queried.</returns>
        public static List<LicenseData> GetLicenses(LicenseScope scope)
        {
            string xFormat = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                             "<haspformat root=\"hasp_info\">" +
                             "<feature><attribute name=\"id\" />" +
                             "<attribute name=\"expired\" />" +
                             "<element name=\"license\" /><hasp><attribute name=\"id\" />" +
                             "<attribute name=\"type\" />" +
                             "<element name=\"production_date\" />" +
                             "<product>" +
                             "<attribute name=\"id\" /><attribute name=\"name\" /></product></hasp></feature></haspformat>";
            string xmlOutData = null;
            if (Hasp.GetInfo(scope.Scope, xFormat, VendorCode.Code, ref xmlOutData) == HaspStatus.StatusOk)
            {
                // Line feeds are changed to CRLF before parsing; this affects the text values of
                // the parsed elements.
                xmlOutData = xmlOutData.Replace("\n", "\r\n");

                XDocument xdoc = XDocument.Parse(xmlOutData);
                if (xdoc != null)
                {
                    XElement xElement = xdoc.Element("hasp_info");
                    if (xElement != null)
                    {
                        // Feature id 0 is left out; every other feature becomes one LicenseData
                        // entry.
                        var licenseElements = from x in xElement.Elements()
                                              where x.Name == "feature"
                                              where x.Attribute("id").Value != "0"
                                              select x;
                        List<LicenseData> l = new List<LicenseData>();
                        foreach (XElement xLicenseElement in licenseElements)
                        {
                            // Type strings start as empty rather than null, so GetLicenseType and
                            // callers can use them without a null check.
                            LicenseData data = new LicenseData
                            {
                                Feature = new FeatureProperties(),
                                License = new LicenseProperties
                                {
                                    Type = string.Empty
                                },
                                Hasp = new HaspProperties
                                {
                                    Type = string.Empty
                                }
                            };
                            XAttribute xLicenseIdAttribute = xLicenseElement.Attribute("id");
                            // A feature that has no id attribute is skipped completely and never
                            // added to the list.
                            if (xLicenseIdAttribute != null)
                            {
                                if (int.TryParse(xLicenseIdAttribute.Value, out var result))
                                {
                                    data.Feature.Id = result;
                                }
                                XAttribute xAttribute = xLicenseElement.Attribute("expired");
                                if (xAttribute != null)
                                {
                                    // Only the exact lowercase values "true" and "false" are
                                    // accepted; any other value throws and abandons the whole
                                    // list, not just this entry.
                                    if (xAttribute.Value == "true")
                                    {
                                        data.Feature.Expired = true;
                                    }
                                    else
                                    {
                                        if (!(xAttribute.Value == "false"))
                                        {
                                            throw new Exception("Invalid value for 'expired' attribute.");
                                        }
                                        data.Feature.Expired = false;
                                    }
                                }
                                XElement xElement2 = xLicenseElement.Element("license");
                                if (xElement2 != null)
                                {
                                    XElement xElement3 = xElement2.Element("license_type");
                                    if (xElement3 != null)
                                    {
                                        data.License.Type = xElement3.Value;
                                    }
                                    XElement xElement4 = xElement2.Element("exp_date");
                                    if (xElement4 != null && int.TryParse(xElement4.Value, out var result2))
                                    {
                                        data.License.ExpirationDate = result2;
                                    }
                                    XElement xElement5 = xElement2.Element("time_start");
                                    if (xElement5 != null && int.TryParse(xElement5.Value, out var result3))
                                    {
                                        data.License.TimeStart = result3;
                                    }
                                    XElement xElement6 = xElement2.Element("total_time");
                                    if (xElement6 != null && int.TryParse(xElement6.Value, out var result4))
                                    {
                                        data.License.TotalTime = result4;
                                    }
                                }
                                XElement xElement7 = xLicenseElement.Element("hasp");
                                if (xElement7 != null)
                                {
                                    XAttribute xAttribute2 = xElement7.Attribute("id");
                                    if (xAttribute2 != null)
                                    {
                                        data.Hasp.Id = xAttribute2.Value;
                                    }
                                    XAttribute xAttribute3 = xElement7.Attribute("type");
                                    if (xAttribute3 != null)
                                    {
                                        data.Hasp.Type = xAttribute3.Value;
                                    }
                                    XElement xElement8 = xElement7.Element("production_date");
                                    if (xElement8 != null && int.TryParse(xElement8.Value, out var result5))
                                    {
                                        data.Hasp.ProductionDate = result5;
                                    }
                                    XElement xElement9 = xElement7.Element("product");
                                    if (xElement9 != null)
                                    {
                                        XAttribute xAttribute4 = xElement9.Attribute("name");
                                        if (xAttribute4 != null)
                                        {
                                            data.Hasp.ProductName = xAttribute4.Value;
                                        }
                                    }
                                }
                                // Several entries can share one key ID when that key holds more
                                // than one feature.
                                l.Add(data);
                            }
                        }
                        return l;
                    }
                }
            }
            // Returns null on any GetInfo failure, but an empty list when the query succeeds and
            // no features are found.
            return null;
        }

        /// <summary>
        /// Retrieves available license that can provided by the specified license manager.
        /// </summary>
        /// <param name="scope">The license manager to be queried.</param>
        /// <returns>A list of attachedKeys and rehostableKeys. A list is a collection of pairs of product name and keyId.</returns>
        public static NetworkLicenseData? GetNetworkLicenses(LicenseScope scope)
        {
            string xFormat = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                             "<haspformat root=\"hasp_info\">" +
                             "<hasp>" +
                             "<attribute name=\"id\" />" +
                             "<attribute name=\"rehost\" />" +
                             "<attribute name=\"attached\" />" +
                             "<product>" +
                             "<attribute name=\"id\" />" +
                             "<attribute name=\"name\" /></product></hasp></haspformat>";
            string xmlOutData = null;
            if (Hasp.GetInfo(scope.Scope, xFormat, VendorCode.Code, ref xmlOutData) == HaspStatus.StatusOk)
            {
                xmlOutData = xmlOutData.Replace("\n", "\r\n");

                XDocument xdoc = XDocument.Parse(xmlOutData);
                if (xdoc != null)
                {
                    // The flags are declared outside the loop and only set when an attribute is
                    // present, so a hasp element without the attribute inherits the previous key's
                    // value.
                    bool attachedFlg = false;
                    bool rehostFlg = false;
                    XElement xElement = xdoc.Element("hasp_info");
                    if (xElement != null)
                    {
                        var licenseElements = from x in xElement.Elements()
                                              where x.Name == "hasp"
                                              select x;

                        NetworkLicenseData networkLicenseData = new NetworkLicenseData();
                        foreach (XElement xLicenseElement in licenseElements)
                        {
                            var xAttached = xLicenseElement.Attribute("attached");
                            if (xAttached != null)
                            {
                                attachedFlg = (xAttached.Value == "true") ? true : false;
                            }
                            // This reads rehost_enduser_managed, while the requested format names
                            // the attribute rehost.
                            var xRehost = xLicenseElement.Attribute("rehost_enduser_managed");
                            if (xRehost != null)
                            {
                                rehostFlg = (xRehost.Value == "true") ? true : false;
                            }
                            string keyId = string.Empty;
                            XAttribute xLicenseIdAttribute = xLicenseElement.Attribute("id");
                            if (xLicenseIdAttribute != null)
                            {
                                keyId = xLicenseIdAttribute.Value;
                            }

                            // A key can appear in both lists when it is attached and also
                            // rehostable.
                            if (attachedFlg || rehostFlg)
                            {
                                if (attachedFlg)
                                {
                                    var productElement = xLicenseElement.Element("product");
                                    if (productElement != null)
                                    {
                                        var productName = productElement.Attribute("name");
                                        if (productName != null)
                                        {
                                            // The product name is placed into
                                            // SimpleKeys.FeatureName; keys with no product name
                                            // are never listed.
                                            var simpleKeys = new SimpleKeys(keyId, productName.Value);
                                            networkLicenseData.attachedKeys.Add(simpleKeys);
                                        }
                                    }
                                }
                                if (rehostFlg)
                                {
                                    var productElement = xLicenseElement.Element("product");
                                    if (productElement != null)
                                    {
                                        var productName = productElement.Attribute("name");
                                        if (productName != null)
                                        {
                                            var simpleKeys = new SimpleKeys(keyId, productName.Value);
                                            networkLicenseData.rehostableKeys.Add(simpleKeys);
                                        }
                                    }
                                }
                            }
                        }
                        return networkLicenseData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the status of the Sentinel HASP License Monitor Service.
        /// </summary>
        /// <returns>A ServiceControllerStatus value containing the status of the Sentinel HASP License Monitor Service.</returns>
        public static ServiceControllerStatus GetHasplmsServiceStatus()
        {
            // Throws if no service named hasplms is installed on this machine.
            return new ServiceController("hasplms").Status;
        }
    }
}
