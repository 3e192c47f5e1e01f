using System;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// This interface handles the limit of resources to one server and one cube connection.
    /// </summary>
    public interface IResourceConnectionManager
    {
        /// <summary>
        /// Induces the resources to a single ServerConnection
        /// </summary>
        /// <returns>Returns true if there was one unique ServerConnection (Server and username) found in the Pelvazo Resources</returns>
        bool IsOnlyOneServerConnectionAvailable(Guid organizationId);

        /// <summary>
        /// Cube counterpart of the server check; requiresNativeCube restricts which cubes count.
        /// </summary>
        bool IsOnlyOneCubeConnectionAvailable(Guid organizationId, bool requiresNativeCube);

        /// <summary>
        /// Nullable return, so callers need a fallback when no default server exists.
        /// </summary>
        IServerConnectionInfo? DefaultServerConnection(Guid organizationId);

        /// <summary>
        /// previousConnection may be null; it is an input when the default is chosen.
        /// </summary>
        ICubeConnectionInfo? DefaultCubeConnection(Guid organizationId, ICubeConnectionInfo? previousConnection, bool requiresNativeCube);

        bool IsCubeConnectionValid(Guid organizationId, ICubeConnectionInfo cubeConnectionInfo, bool requiresNativeCube);

        string InvalidConnectionMessage(IServerConnectionInfo serverConnectionInfo);

        string InvalidConnectionMessage(ICubeConnectionInfo cubeConnectionInfo);
    }
}
