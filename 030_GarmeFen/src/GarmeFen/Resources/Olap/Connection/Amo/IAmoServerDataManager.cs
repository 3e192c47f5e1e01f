/*
 * Queries a server for its catalogs, storage engine, edition and version. GetCatalogs takes the
 * fuller IServerConnectionInfo, while the other three need only ISimpleServerConnectionInfo.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    public interface IAmoServerDataManager
    {
        IEnumerable<IPelvazoCatalog> GetCatalogs(IServerConnectionInfo serverConnectionInfo);
        StorageEngine GetStorageEngine(ISimpleServerConnectionInfo serverConnectionInfo);
        ServerEdition GetServerEdition(ISimpleServerConnectionInfo serverConnectionInfo);
        System.Version GetServerVersion(ISimpleServerConnectionInfo serverConnectionInfo);
    }
}
