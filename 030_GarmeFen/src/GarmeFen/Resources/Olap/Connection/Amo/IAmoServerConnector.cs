/*
 * Opens an IAmoServer from a connection string under the given impersonation type and credentials.
 */
using Pelvazo.Security;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    public interface IAmoServerConnector
    {
        IAmoServer Connect(ConnectAsAccount impersonationType, IImpersonationCredentials impersonationCredentials, string connectionString);
    }
}
