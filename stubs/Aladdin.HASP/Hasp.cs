// Stand-in for the licence runtime API (Aladdin.HASP). It speaks for a licence manager and its
// dongles, which this machine does not have: every call refuses with a non-OK status and no data.
namespace Aladdin.HASP
{
    /// <summary>
    /// Only two statuses exist in this stub; the Sentinel LDK enum names many more error codes.
    /// </summary>
    public enum HaspStatus
    {
        StatusOk = 0,
        LicenseManagerNotAvailable = 1
    }

    public enum HaspFileId
    {
        ReadOnly
    }

    public class HaspFeature
    {
        public HaspFeature()
        {
        }

        public HaspFeature(int featureId)
        {
            FeatureId = featureId;
        }

        public int FeatureId { get; }

        public static HaspFeature FromFeature(int featureId)
        {
            return new HaspFeature(featureId);
        }

        public static bool operator ==(HaspFeature a, HaspFeature b)
        {
            return ReferenceEquals(a, b) || (a is object && b is object && a.FeatureId == b.FeatureId);
        }

        public static bool operator !=(HaspFeature a, HaspFeature b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as HaspFeature;
        }

        public override int GetHashCode()
        {
            return FeatureId;
        }
    }

    public class Hasp : IDisposable
    {
        public const string KeyInfo = "<haspformat format=\"keyinfo\"/>";
        public const string Fingerprint = "<haspformat format=\"host_fingerprint\"/>";
        public const string Recipient = "<haspformat root=\"location\"><license_manager><element name=\"host_fingerprint\"/></license_manager></haspformat>";

        public Hasp(HaspFeature feature)
        {
            Feature = feature;
        }

        public HaspFeature Feature { get; }

        public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public static HaspStatus Update(string updateData, ref string acknowledge)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public static HaspStatus Transfer(string action, string scope, string vendorCode, string recipient, ref string info)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public HaspStatus Login(string vendorCode, string scope)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public void Dispose()
        {
        }
    }

    public class HaspFile
    {
        /// <summary>
        /// The file ID and session are ignored, so FileSize and Read leave size and data untouched,
        /// where the real class reads the key's memory.
        /// </summary>
        public HaspFile(HaspFileId fileId, Hasp hasp)
        {
        }

        public HaspStatus FileSize(ref int size)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }

        public HaspStatus Read(byte[] data, int offset, int length)
        {
            return HaspStatus.LicenseManagerNotAvailable;
        }
    }
}
