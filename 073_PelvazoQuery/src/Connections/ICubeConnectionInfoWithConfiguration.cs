using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// A superset of ICubeConnectionInfo, ICubeConnectionInfoWithConfiguration gives its people a way to look up a connection's 
    /// perspectives and default perspective if a cube configuration is available, but it doesn't establish a dependency 
    /// on such a configuration.
    /// </summary>
    public interface ICubeConnectionInfoWithConfiguration : ICubeConnectionInfo, IDatabaseConnectionInfo
    {
        /// <summary>
        /// Exposes configuration without the connection owning a dependency on it.
        /// </summary>
        IConfiguredCube CubeConfiguration { get; }

        /// <summary>
        /// Returns void; read CubeConfiguration again after calling to see the refreshed value.
        /// </summary>
        void RefreshCubeConfiguration();
    }
}
