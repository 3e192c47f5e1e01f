/*
 * Declares the WAMP contract for reading a table's rows in steps. PrepareGetData takes a table,
 * its settings, the columns to read with their data types, a filter and an optional row count, and
 * returns an EnumerableRequestId. GetBatchOfRows then fetches compressed rows by that id and a
 * batch number, and FinishGetData ends the request.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface ILegacyDataSourceTableProxy
    {
        /// <summary>
        /// CancellationTokenId comes before BatchOptions here, the reverse of the query proxy's
        /// PrepareGetData, so the two signatures cannot be swapped.
        /// </summary>
        [WampProcedure("ILegacyDataSourceTableProxyPrepareGetData")]
        Task<EnumerableRequestId> PrepareGetData(
            TableId sourceTable,
            DataSourceSettingCollection settings,
            IReadOnlyList<ColumnNameAndDataType> columns,
            ClauseGroup<FilterClause> filter,
            int? rowCount,
            CancellationTokenId cancellationTokenId,
            BatchOptions batchOptions,
            CancellationToken cancellationToken);

        [WampProcedure("ILegacyDataSourceTableProxyGetBatchOfRows")]
        Task<CompressedBatchOfRows> GetBatchOfRows(
            EnumerableRequestId requestId,
            int batchNumber,
            CancellationToken cancellationToken);

        [WampProcedure("ILegacyDataSourceTableProxyFinishGetData")]
        Task FinishGetData(
            EnumerableRequestId requestId,
            CancellationToken cancellationToken);
    }
}
