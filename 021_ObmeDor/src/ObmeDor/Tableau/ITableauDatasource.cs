/*
 * Describes a Tableau datasource by its optional repository id, caption, database, server, raw
 * bytes and tables; Update takes warehouse information for the datasource.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Converts into a stream of tableau datasource
    /// </summary>
    public interface ITableauDatasource
    {
        Maybe<RepositoryId> RepositoryId { get; }
        string Caption { get; }
        string DatabaseName { get; }
        string Server { get; }
        byte[] Data { get; }
        IEnumerable<DatasourceTable> Tables { get; }
        void Update(DatasourceWarehouseInformation warehouseInfo);
    }
}
