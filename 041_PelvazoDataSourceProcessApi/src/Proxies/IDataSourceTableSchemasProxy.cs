/*
 * Declares WAMP procedures for reading a data source's schema: GetTables lists tables from the
 * settings alone, and GetTableColumns returns the columns of one table named by a TableId.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IDataSourceTableSchemasProxy
    {
        [WampProcedure("IDataSourceTableSchemasProxyGetTables")]
        Task<IReadOnlyList<SourceTable>> GetTables(
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);

        /// <summary>
        /// Unlike GetTables, this call also takes an optional row count and a CancellationTokenId,
        /// passed as an ordinary argument next to the local CancellationToken.
        /// </summary>
        [WampProcedure("IDataSourceTableSchemasProxyGetTableColumns")]
        Task<IReadOnlyList<SourceColumn>> GetTableColumns(
            TableId tableId,
            DataSourceSettingCollection settings,
            int? rowCount,
            CancellationTokenId cancellationTokenId,
            CancellationToken cancellationToken);
    }
}
