/*
 * Names four administrative operations: connect, configure, terminate a session and list sessions.
 */
using System.Xml.XPath;

namespace LicenseAdminAgent
{
    public enum AdminOperationTypes
    {
        connect,
        Configure,
        TerminateSession,
        GetSessions
    }

}
