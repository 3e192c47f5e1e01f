using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Gives Pelvazo.Resources the ability to construct connection infos from known properties
    /// </summary>
    public interface ICubeConnectionInfoFactory
    {
        /// <summary>
        /// A connection is built from three parts: server, database name and cube id.
        /// </summary>
        ICubeConnectionInfo CreateCubeConnectionInfo(IServerConnectionInfo serverConnectionInfo, string databaseName, string cubeId);
    }
}
