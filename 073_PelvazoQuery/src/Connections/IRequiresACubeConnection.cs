using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    public interface IRequiresACubeConnection : IRequiresAServerConnection, IHasCubeConnections
    {
        /// <summary>
        /// The resolved ICubeConnectionInfo - which should be subset of the available AccessibleConnections
        /// Connection == null if the AccessibleConnections have not yet been retrieved
        /// </summary>
        ICubeConnectionInfo Connection { get; set; }

        /// <summary>
        /// Compare the requiresNativeCube parameter taken by IResourceConnectionManager's cube
        /// connection methods.
        /// </summary>
        bool RequiresNativeCube { get; }
    }
}
