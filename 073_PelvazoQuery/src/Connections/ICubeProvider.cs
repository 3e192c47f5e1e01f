using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Provides the ICubeItems and ICubeConnectionInfos that correspond to a particular server or database
    /// </summary>
    public interface ICubeProvider
    {
        IEnumerable<ICubeItem> Cubes { get; }
        /// <summary>
        /// Takes a name and returns a sequence, so several cubes or none can match.
        /// </summary>
        IEnumerable<ICubeItem> GetMatchingCubes(string cubeName);
    }

    /// <summary>
    /// Creates ICubeProviders
    /// </summary>
    public interface ICubeProviderFactory
    {
        /// <summary>
        /// The organization id scopes the lookup; nativeCubesOnly narrows which cubes the provider
        /// returns.
        /// </summary>
        ICubeProvider GetCubeProvider(Guid organizationId, IServerConnectionInfo serverConnectionInfo, string selectedCatalogName, bool nativeCubesOnly);
    }
}
