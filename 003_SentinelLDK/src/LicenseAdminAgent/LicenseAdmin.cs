/*
 * Wraps the license manager's admin interface. Each method builds an XML request string and sends
 * it through the shared adminApi with adminGet or adminSet. It then either returns the call's
 * status or parses the XML reply into the plain data objects of the SentinelLDK namespace. The
 * three list readers send a haspscope carrying the vendor id, walk the children of the
 * admin_response root, and filter or deduplicate rows while copying them. On a non-OK status the
 * readers return null, while a reply without admin_response gives an empty list or default
 * settings instead.
 */
using SafeNet.Sentinel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace LicenseAdminAgent
{
    class LicenseAdmin
    {
        /// <summary>
        /// Static, so every LicenseAdmin instance shares one AdminApi handle; constructing another
        /// instance replaces the handle that earlier instances use too.
        /// </summary>
        public static AdminApi adminApi;
        private int AdminPort;
        private string format = string.Empty;
        private string AdminIp = string.Empty;
        /// <summary>
        /// Targets the license manager on this machine at port 1947.
        /// </summary>
        public LicenseAdmin() {
            adminApi = new AdminApi("localhost", 1947, "");
        }
        /// <summary>
        /// Targets the given host through the one-argument AdminApi overload, which supplies the
        /// remaining connection settings itself.
        /// </summary>
        public LicenseAdmin(string ip) {
            adminApi = new AdminApi(ip);
        }

        /// <summary>
        /// Collapses the connect status to a bool: true only for HASP_STATUS_OK, so the specific
        /// failure code does not reach the caller.
        /// </summary>
        public bool connect() {
            if (adminApi.connect() == AdminStatus.HASP_STATUS_OK) {
                return true;
            }
            return false;
        }

        //config
        public bool configureAdminServer(bool allowCheckout, int checkoutDays) {

            // One flag drives both remote access and detaching; for example allowCheckout false
            // with checkoutDays 30 sends 0 for accremote and enabledetach but still sends 30 for
            // detachmaxdays.
            int ac = allowCheckout == true ? 1 : 0;
            string cmd = String.Empty;
            // Both values are ints, so they are interpolated directly without XML escaping, unlike
            // the string inputs in configureAdmin and TerminateSession.
            cmd = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
             "<config>" +
              $"<accremote>\"{ac}\"</accremote>" +
             $"<enabledetach>\"{ac}\"</enabledetach>" +
             $"<detachmaxdays>\"{checkoutDays}\"</detachmaxdays>" +
            "<writeconfig />" +
            "</config>";
            string retVal = string.Empty;
            // retVal receives the reply text but is not read; only an OK status yields true.
            if (adminApi.adminSet(cmd, ref retVal) == AdminStatus.HASP_STATUS_OK) {
                return true;
            }


            return false;


        }
        //get remote access settings
        public SentinelLDK.AdminSettings GetAdminSetting() {
            // Asks only for the accremote and detachmaxdays config values, which are read back
            // below under admin_response/config by the same element names.
            string cmd = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                "<admin> <config> " +
                 " <element name=\"accremote\" /> " +
                 " <element name=\"detachmaxdays\" /> " +
                "</config></admin>";
            string xmlData = string.Empty;
            string haspscope = string.Empty;

            // Starts from the class defaults (accessRemote 1, detachMaxdays 15), so any element
            // missing from the reply leaves that default in the returned object.
            SentinelLDK.AdminSettings adminSetting = new SentinelLDK.AdminSettings();
            // haspscope is empty here, so unlike the list readers this query carries no vendor
            // scope.
            if (adminApi.adminGet(haspscope, cmd, ref xmlData) == AdminStatus.HASP_STATUS_OK) {
                XDocument xmlADoc = XDocument.Parse(xmlData);

                // Elements are looked up by name from the root down; a reply with a different root
                // name yields the default-valued object rather than an error.
                var res = xmlADoc.Element("admin_response");
                if (res != null) {

                    var cfgResult = res.Element("config");
                    if (cfgResult != null) {
                        var accremote = cfgResult.Element("accremote");
                        if (accremote != null) {

                            // Int32.Parse throws FormatException if the element text is not an
                            // integer; nothing here catches it, so the exception reaches the
                            // caller.
                            adminSetting.accessRemote = Int32.Parse(accremote.Value);
                        }
                        var detachDays = cfgResult.Element("detachmaxdays");
                        if (detachDays != null) {
                            adminSetting.detachMaxdays = Int32.Parse(detachDays.Value);

                        }

                    }

                }
                // An OK status always yields a settings object, even when admin_response or config
                // is absent.
                return adminSetting;

            }
            // null means the adminGet call itself failed, which callers must tell apart from a
            // reply holding defaults.
            return null;

        }
        /// <summary>
        /// Points the admin interface at a server address with aggressive set to 1, returning the
        /// raw AdminStatus rather than a bool.
        /// </summary>
        public AdminStatus configureAdmin(string ip) {
            string adminpars = string.Empty;
            // SecurityElement.Escape replaces <, >, &, double quotes and apostrophes with XML
            // entities, so the ip text cannot break the element structure of the request.
            adminpars =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                    "<config>" +
                    "<aggressive>1</aggressive>" +
                    "<serveraddr>\" " + System.Security.SecurityElement.Escape(ip) + "\"</serveraddr>" +
                    "<writeconfig />" +
                    "</config>";
            string retVal = string.Empty;
            return adminApi.adminSet(adminpars, ref retVal);
        }
        //Admin xml rcvd sessionInfo xml then call
        public List<SentinelLDK.ConnectLicenseSession> GetAdminSessions() {
            string haspscope = string.Empty;
            // Scopes the query to the vendor whose id comes from SentinelLDK.VendorCode.Id; the
            // same scope string is built in the other two list readers.
            haspscope = "<haspscope>\\n <vendor><id>" + SentinelLDK.VendorCode.Id.ToString() + "</id></vendor></haspscope>";
            // The element name "*" in the session block asks for every field of each session; only
            // the fields read below are kept.
            string cmd =
            "<admin>" +
            " <session>" +
            "  <element name=\"*\" /> " +
            "</session>" +
            "</admin>";
            string xmlData = string.Empty;

            if (adminApi.adminGet(haspscope, cmd, ref xmlData) == AdminStatus.HASP_STATUS_OK) {

                // The list is created only after an OK status, so the caller gets null on failure
                // and an empty list when the reply holds no session rows.
                List<SentinelLDK.ConnectLicenseSession> sessionInfos = new List<SentinelLDK.ConnectLicenseSession>();

                XDocument xmlDoc = XDocument.Parse(xmlData);
                var resp = xmlDoc.Element("admin_response");
                if (resp != null) {
                    var sessions = resp.Elements("session").ToList();
                    foreach (var session in sessions) {
                        SentinelLDK.ConnectLicenseSession connectedSession = new SentinelLDK.ConnectLicenseSession();

                        var sessionId = session.Element("sessionid");
                        if (sessionId != null) {
                            // Every session field is copied as raw text with no parsing, so
                            // session rows cannot throw on malformed values; an absent element
                            // leaves its property null.
                            connectedSession.sessionId = sessionId.Value;
                        }

                        var haspid = session.Element("haspid");
                        if (haspid != null) {
                            connectedSession.KeyId = haspid.Value;
                        }
                        var productid = session.Element("productid");
                        if (productid != null) {
                            connectedSession.productId = productid.Value;
                        }
                        var productName = session.Element("productname");
                        if (productName != null) {
                            connectedSession.productName = productName.Value;
                        }
                        var featureid = session.Element("featureid");
                        if (featureid != null) {
                            connectedSession.featureId = featureid.Value;
                        }
                        var featureName = session.Element("featurename");
                        if (featureName != null) {
                            connectedSession.featureName = featureName.Value;
                        }
                        var machine = session.Element("machine");
                        if (machine != null) {
                            connectedSession.machineName = machine.Value;
                        }
                        var client = session.Element("client");
                        if (client != null) {
                            connectedSession.client = client.Value;
                        }
                        var logintime = session.Element("logintime");
                        if (logintime != null) {
                            connectedSession.loginTime = logintime.Value;
                        }

                        var remainingtime = session.Element("remainingtimetext");
                        if (remainingtime != null) {
                            connectedSession.remainingTime = remainingtime.Value;
                        }

                        var processid = session.Element("processid");
                        if (processid != null) {
                            connectedSession.processId = processid.Value;
                        }
                        // Keeps only the first session per processId. Example: rows with
                        // processids 10, 10 and 12 give two entries, 10 and 12. Rows lacking
                        // processid all carry null, so only the first of those is kept.
                        if (sessionInfos.Count > 0) {
                            var isExisted = sessionInfos.Find(e => e.processId == connectedSession.processId);
                            if (isExisted == null) {
                                sessionInfos.Add(connectedSession);
                            }
                        } else
                            sessionInfos.Add(connectedSession);
                    }
                }
                return sessionInfos;
            }
            return null;
        }
        //Admin xml rcvd  keysInfo xml then call
        public List<SentinelLDK.AdminFeatureInfo> GetAdminKeysList() {
            string haspscope = string.Empty;
            haspscope = "<haspscope>\\n <vendor><id>" + SentinelLDK.VendorCode.Id.ToString() + "</id></vendor></haspscope>";
            string cmd =
            "<admin>" +
            " <feature>" +
            "  <element name=\"*\" /> " +
            "</feature>" +
            "</admin>";
            string xmlData = string.Empty;
            if (adminApi.adminGet(haspscope, cmd, ref xmlData) == AdminStatus.HASP_STATUS_OK) {
                List<SentinelLDK.AdminFeatureInfo> keys = new List<SentinelLDK.AdminFeatureInfo>();

                XDocument xmlDoc = XDocument.Parse(xmlData);
                var resp = xmlDoc.Element("admin_response");
                if (resp != null) {
                    // Each feature row passes several filters before it is added: featureid 0,
                    // islocal other than 1 and disabled equal to 1 each drop the row, while a row
                    // missing one of these elements passes that filter.
                    var featureChildsNodes = resp.Elements("feature").ToList();
                    foreach (var feature in featureChildsNodes) {
                        SentinelLDK.AdminFeatureInfo adminFeature = new SentinelLDK.AdminFeatureInfo();
                        // The restriction object is created up front so the expired and license
                        // type steps can set its fields without a null check.
                        adminFeature.licenseRestriction = new SentinelLDK.LicenseRestr();
                        var featureId = feature.Element("featureid");
                        if (featureId != null) {
                            // featureid 0 rows are skipped before anything else is read from them.
                            if (featureId.Value == "0") {
                                continue;
                            } else
                                adminFeature.featureId = Int32.Parse(featureId.Value);
                        }
                        var isLocal = feature.Element("islocal");
                        if (isLocal != null) {
                            // Only islocal equal to 1 keeps the row; for example islocal 0 sets
                            // isLocal false and jumps to the next feature, so non-local features
                            // never appear in the list.
                            int localValue = Int32.Parse(isLocal.Value);
                            adminFeature.isLocal = localValue == 1 ? true : false;
                            if (adminFeature.isLocal == false)
                                continue;
                        }
                        var expired = feature.Element("expired");
                        if (expired != null) {
                            int expied = Int32.Parse(expired.Value);
                            // expired 0 marks the license valid, any other number marks it
                            // invalid, and a missing element leaves isValid false.
                            adminFeature.licenseRestriction.isValid = expied == 0 ? true : false;
                        }
                        var haspid = feature.Element("haspid");
                        if (haspid != null) {
                            adminFeature.KeyId = haspid.Value;
                        }
                        var productName = feature.Element("productname");
                        if (productName != null) {
                            adminFeature.productName = productName.Value;
                        }
                        var productId = feature.Element("productid");
                        if (productId != null) {
                            adminFeature.productId = productId.Value;
                        }
                        var featureName = feature.Element("featurename");
                        if (featureName != null) {
                            adminFeature.featureName = featureName.Value;
                        }
                        var detachable = feature.Element("detachable");
                        if (detachable != null) {
                            int detachablevalue = Int32.Parse(detachable.Value);
                            adminFeature.isDetachable = detachablevalue == 1 ? true : false;
                        }

                        var lrestrictions = feature.Element("licenserestrictions");
                        if (lrestrictions != null) {
                            var licenseType = lrestrictions.Element("license_type");
                            if (licenseType != null) {
                                string typeStr = licenseType.Value;
                                // Maps the license_type text to the numbering noted on
                                // LicenseRestr. "Perpetual" gives 2, "expiration" gives 1 and also
                                // copies exp_date_text, and "trial" gives 3. The comparisons are
                                // case-sensitive, and any other text leaves licenseType 0.
                                if (typeStr == "Perpetual") {
                                    adminFeature.licenseRestriction.licenseType = 2; //perpetual
                                }
                                if (typeStr == "expiration") {
                                    adminFeature.licenseRestriction.licenseType = 1;//expiration
                                    var expireTime = lrestrictions.Element("exp_date_text");
                                    if (expireTime != null) {
                                        adminFeature.licenseRestriction.expireTime = expireTime.Value;
                                    }
                                }
                                if (typeStr == "trial") {
                                    adminFeature.licenseRestriction.licenseType = 3;
                                }
                            }
                        }
                        var loginlimit = feature.Element("loginlimit");
                        if (loginlimit != null) {
                            int maxCount = 0;
                            // A loginlimit of -1 is counted as a limit of 1; other values are
                            // parsed as given, and a missing element leaves maxCount 0.
                            if (loginlimit.Value == "-1") {
                                maxCount = 1;
                            } else
                                maxCount = Int32.Parse(loginlimit.Value);
                            adminFeature.maxCount = maxCount;
                        }
                        var detachedcount = feature.Element("detachedcount");
                        if (detachedcount != null) {
                            adminFeature.detachCount = Int32.Parse(detachedcount.Value);
                        }
                        int occupiedCount = 0;
                        var logincount = feature.Element("logincount");
                        if (logincount != null) {
                            occupiedCount = Int32.Parse(logincount.Value);
                        }
                        // Free seats are the limit less the logged-in and detached counts, with
                        // missing counts taken as 0; for example loginlimit 10, logincount 3 and
                        // detachedcount 2 give availableCount 5.
                        adminFeature.availableCount = adminFeature.maxCount - occupiedCount - adminFeature.detachCount;
                        var disabled = feature.Element("disabled");
                        bool isDisabled = false;
                        if (disabled != null) {
                            isDisabled = Int32.Parse(disabled.Value) == 1 ? true : false;
                        }
                        // Disabled features are parsed fully but left out of the returned list.
                        if (!isDisabled) {
                            keys.Add(adminFeature);
                        }

                    }

                }
                return keys;
            }
            // null only when adminGet fails; a reply without admin_response gives an empty list.
            return null;

        }
        /// <summary>
        /// Lists detachable products from the vendor-scoped product rows, copying only productid,
        /// productname and haspid for each row that passes the checks below.
        /// </summary>
        public List<SentinelLDK.DetachableProduct> GetAdminDetachableProducts() {
            string haspscope = string.Empty;
            haspscope = "<haspscope>\\n <vendor><id>" + SentinelLDK.VendorCode.Id.ToString() + "</id></vendor></haspscope>";
            string cmd =
            "<admin>" +
            " <product>" +
            "  <element name=\"*\" /> " +
            "</product>" +
            "</admin>";
            string xmlData = string.Empty;
            if (adminApi.adminGet(haspscope, cmd, ref xmlData) == AdminStatus.HASP_STATUS_OK) {

                List<SentinelLDK.DetachableProduct> detachableInfo = new List<SentinelLDK.DetachableProduct>();
                XDocument xmlDoc = XDocument.Parse(xmlData);
                var resp = xmlDoc.Element("admin_response");
                if (resp != null) {
                    var productNodes = resp.Elements("product").ToList();
                    // isAdd is overwritten by each element that is present, in the order islocal,
                    // detachable, seatsfree, so the last present one decides. For example, islocal
                    // 0, detachable 1 and seatsfree 3 still add the product, because seatsfree
                    // above 0 is checked last.
                    bool isAdd = true;
                    foreach (var product in productNodes) {
                        var isLocal = product.Element("islocal");
                        if (isLocal != null) {
                            isAdd = isLocal.Value.Equals("1") ? true : false;
                        }
                        var detachable = product.Element("detachable");
                        if (detachable != null) {
                            isAdd = detachable.Value.Equals("1") ? true : false;
                        }
                        var seatsfree = product.Element("seatsfree");
                        if (seatsfree != null) {

                            // A seatsfree of 0 or less drops the product even when it is local and
                            // detachable; non-numeric text throws FormatException.
                            if (Int32.Parse(seatsfree.Value) > 0) {
                                isAdd = true;
                            } else
                                isAdd = false;
                        }
                        if (isAdd) {
                            SentinelLDK.DetachableProduct sdetachableInfo = new SentinelLDK.DetachableProduct();

                            var pId= product.Element("productid");
                            if (pId != null) {
                                sdetachableInfo.ProductId = pId.Value;
                            }
                            var pName = product.Element("productname");
                            if (pName != null) {
                                sdetachableInfo.ProductName = pName.Value;
                            }
                            var keyId = product.Element("haspid");
                            if (keyId != null) {
                                sdetachableInfo.haspId = keyId.Value;
                            }
                            // Missing productid, productname or haspid elements leave those
                            // properties null in the added entry.
                            detachableInfo.Add(sdetachableInfo);
                           
                        }

                    }
                }

                return detachableInfo;
            }
            return null;
        }
        /// <summary>
        /// Asks the license manager to delete one session by id, escaped for XML, and returns the
        /// raw AdminStatus so callers see the exact failure code.
        /// </summary>
        public AdminStatus TerminateSession(string sessionId) {
            string adminpars = string.Empty;
            adminpars =
                "<admin> " +
                   "<deletesession>" +
                    "<sessionid>\" " + System.Security.SecurityElement.Escape(sessionId) + "\"</sessionid>" +
                   " </deletesession></admin>";
            string retVal = string.Empty;
            // The reply text in retVal is not used.
            return adminApi.adminSet(adminpars, ref retVal);
        }

    }

}
