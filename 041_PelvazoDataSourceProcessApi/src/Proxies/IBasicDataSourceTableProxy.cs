/*
 * WAMP RPC contract for reading a table in batches. PrepareGetData takes the table, settings,
 * columns, a filter tree, an optional row limit and batch options, and returns an
 * EnumerableRequestId. GetBatchOfRows takes that id and a batch number and returns one compressed
 * batch, and FinishGetData takes the same id. The CancellationTokenId is the id type that
 * ICancellationProxy.Cancel takes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IBasicDataSourceTableProxy
    {
        /// <summary>
        /// Caller and callee match on this procedure name, so renaming the method leaves the wire
        /// name unchanged.
        /// </summary>
        [WampProcedure("IBasicDataSourceTableProxyPrepareGetData")]
        Task<EnumerableRequestId> PrepareGetData(
            TableId sourceTable,
            DataSourceSettingCollection settings,
            IReadOnlyList<ColumnNameAndDataType> columns,
            ClauseGroup<FilterClause> filter,
            int? rowCount,
            BatchOptions batchOptions,
            CancellationTokenId cancellationTokenId, CancellationToken cancellationToken);

        [WampProcedure("IBasicDataSourceTableProxyGetBatchOfRows")]
        Task<CompressedBatchOfRows> GetBatchOfRows(EnumerableRequestId requestId, int batchNumber,
            CancellationToken cancellationToken);

        [WampProcedure("IBasicDataSourceTableProxyFinishGetData")]
        Task FinishGetData(EnumerableRequestId requestId, CancellationToken cancellationToken);
    }
}
