/*
 * Holds a server connection and asks a connection manager to reset it, to validate it, or whether
 * only one is available.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    public interface IRequiresAServerConnection
    {
        IServerConnectionInfo ServerConnection { get; set; }

        bool TryResetConnection(IResourceConnectionManager connectionManager);

        bool IsOnlyOneConnectionAvailable(IResourceConnectionManager connectionManager);

        bool IsConnectionValid(IResourceConnectionManager connectionManager);
    }
}
