// Stand-in for the licence manager's admin API (SafeNet.Sentinel). No licence manager answers on
// this machine: connect, get and set always refuse with a non-OK status and no data.
namespace SafeNet.Sentinel
{
    public enum AdminStatus
    {
        HASP_STATUS_OK = 0,
        StatusOk = HASP_STATUS_OK,
        LicenseManagerNotAvailable = 1
    }

    public class AdminApi
    {
        public AdminApi(string host, int port, string password)
        {
        }

        public AdminApi(string host)
        {
        }

        public AdminStatus connect()
        {
            return AdminStatus.LicenseManagerNotAvailable;
        }

        public AdminStatus adminGet(string scope, string format, ref string info)
        {
            return AdminStatus.LicenseManagerNotAvailable;
        }

        public AdminStatus adminSet(string action, ref string info)
        {
            return AdminStatus.LicenseManagerNotAvailable;
        }
    }
}
