using SafeNet.Sentinel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SentinelLDK {
    public class ActivationInfo {
        public string Fingerprint { get; set; } //v2c
        public string KeyId { get; set; }
        public string V2C { get; set; }
        public string ExpirationDate { get; set; }

    }
    public class LicenseRestr {
        public int licenseType { get; set; } //0-unknown 1 expiration 2 perpetual 3 trial
        public bool isValid { get; set; }
        public string startTime { get; set; }

        public string expireTime { get; set; }
    }
    public class AdminFeatureInfo {
        public AdminFeatureInfo() { }

        public string KeyId { get; set; }

        public string productName { get; set; }
        public string productId { get; set; }

        public string featureName { get; set; }
        public int featureId { get; set; }
        public bool isDetachable { get; set; }
        public bool isLocal { get; set; }
        public int countType { get; set; }
        public int maxCount { get; set; }
        public int availableCount { get; set; }
        public int detachCount { get; set; }
        public LicenseRestr licenseRestriction { get; set; }
    }
    public class AdminSettings {
        public int accessRemote { get; set; } = 1;
        public int detachMaxdays { get; set; } = 15;
    }
    public class ConnectLicenseSession {
        public string sessionId { get; set; }
        public string KeyId { get; set; }

        public string productId { get; set; }
        public string productName { get; set; }
        public string featureId { get; set; }
        public string featureName { get; set; }

        public string machineName { get; set; }
        public string client { get; set; }
        public string loginTime { get; set; }

        public string remainingTime { get; set; }
        public string processId { get; set; }
    }
    public class DetachableProduct {
        public string ProductName { get; set; }
        public string ProductId { get; set; }
        public string haspId { get; set; }
    }
    public class EmsProfile {
        public string EmsServerUrl { get; set; }
    }

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("hasp_info")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class FeatureCollection {
        [System.Xml.Serialization.XmlElementAttribute("feature", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FeatureInfo[] Items { get; set; }
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class FeatureInfo {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int id { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public hasp_infoFeatureLicense license { get; set; }
    }
}



//license to feature
[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class hasp_infoFeatureLicense {

    private string license_typeField;

    private string time_startField;

    private string total_timeField;

    private string exp_dateField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string license_type {
        get {
            return this.license_typeField;
        }
        set {
            this.license_typeField = value;
        }
    }
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string time_start {
        get {
            return this.time_startField;
        }
        set {
            this.time_startField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string total_time {
        get {
            return this.total_timeField;
        }
        set {
            this.total_timeField = value;
        }
    }
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string exp_date {
        get {
            return this.exp_dateField;
        }
        set {
            this.exp_dateField = value;
        }
    }
}

namespace SentinelLDK {
    public class FeatureProperties {

        public int Id { get; set; }

        public bool Expired { get; set; }

    }
}


[System.Serializable()]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class host_fingerprint {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string type { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string crc { get; set; }

    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value { get; set; }
}

public static class host_fingerprint_extension {
    public static List<host_fingerprint> Parse(string xml) {

        List<host_fingerprint> result = new List<host_fingerprint>();

        XDocument doc = XDocument.Parse(xml);
        if (doc != null) {
            XElement hasp_infoNode = doc.Element("hasp_info");
            if (hasp_infoNode != null) {
                foreach (var host_fingerprintNode in hasp_infoNode.Elements("host_fingerprint")) {
                    var item = SentinelLDK.XmlExtension.Parse<host_fingerprint>(host_fingerprintNode.ToString());
                    if (item != null) {
                        result.Add(item);
                    }
                }
            }
        }

        return result;
    }

}
