using Pelvazo.Query.CubeModel;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    public interface ICubeItem
    {
        /// <summary>
        /// Matching a connection uses its Catalog and SelectedCubeId, per MatchesConnectionCube, so
        /// keep CubeId distinct from Caption and NativeCubeName.
        /// </summary>
        string CubeId { get; }
        LocalizableCubeString Caption { get; }
        string NativeCubeName { get; }
        /// <returns>The connection corresponding to this cube</returns>
        ICubeConnectionInfo CreateCubeConnection(IServerConnectionInfo serverConnectionInfo, string databaseName);
        /// <summary>
        /// Compares this cube to the connection.Catalog and connection.SelectedCubeId
        /// </summary>
        /// <param name="connection"></param>
        /// <returns>true if connection represents this cube</returns>
        bool MatchesConnectionCube(ICubeConnectionInfo connection);
    }
}
