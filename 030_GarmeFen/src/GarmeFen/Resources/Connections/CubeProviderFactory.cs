using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeConfiguration;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Connections
{
    /// <summary>
    ///     Provides the cube providers for a given organization and server connection
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICubeProviderFactory) })]
    public class CubeProviderFactory : ICubeProviderFactory
    {
        /// <summary>
        ///     Connects the specified cube provider.
        /// </summary>
        /// <param name="organizationId">The organization unique identifier.</param>
        /// <param name="serverConnectionInfo">The server connection information.</param>
        /// <param name="selectedCatalogName">Name of the selected catalog.</param>
        /// <param name="nativeCubesOnly">if true; Native Cubes Only</param>
        /// <returns>ICubeProvider.</returns>
        public ICubeProvider GetCubeProvider(Guid organizationId, IServerConnectionInfo serverConnectionInfo, string selectedCatalogName, bool nativeCubesOnly)
        {
            // Only the server connection is validated. The catalog name is passed on as given,
            // null included.
            if (serverConnectionInfo == null)
            {
                throw new ArgumentNullException(nameof(serverConnectionInfo));
            }

            // The native provider is always built, because the virtual provider wraps it together
            // with the organization's configured cubes.
            var nativeCubeProvider = new NativeCubeProvider(serverConnectionInfo, selectedCatalogName);

            if (!nativeCubesOnly)
            {
                // With nativeCubesOnly false, the result lists native and configured cubes
                // together for the selected catalog.
                return new VirtualCubeProvider(selectedCatalogName, nativeCubeProvider, new ConfiguredCubeProvider(organizationId));
            }

            return nativeCubeProvider;
        }
    }
}
