/*
 * Declares the WAMP RPC contract for running a query against a data source in steps.
 * PrepareGetData returns an EnumerableRequestId. GetBatchOfRows takes that id with a batch number
 * and returns compressed rows, and FinishGetData takes the same id to end the request.
 * QueryColumns stands apart and returns column descriptions for a query without any request id.
 * Each procedure name is a fixed string, so both ends of the connection must use the same one.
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
    public interface IDataSourceQueryProxy
    {
        /// <summary>
        /// The id this returns is the only link between the prepared query and the later batch and
        /// finish calls.
        /// </summary>
        [WampProcedure("IDataSourceQueryProxyPrepareGetData")]
        Task<EnumerableRequestId> PrepareGetData(
            string query,
            DataSourceSettingCollection settings,
            IEnumerable<QueryArgument> arguments,
            ClauseGroup<FilterClause> filter,
            int? rowCount,
            BatchOptions batchOptions,
            CancellationTokenId cancellationTokenId,
            CancellationToken cancellationToken);

        [WampProcedure("IDataSourceQueryProxyQueryColumns")]
        Task<IReadOnlyList<SourceColumn>> QueryColumns(
            string query,
            DataSourceSettingCollection settings,
            IEnumerable<QueryArgument> arguments,
            CancellationTokenId cancellationTokenId,
            CancellationToken cancellationToken);

        [WampProcedure("IDataSourceQueryProxyGetBatchOfRows")]
        Task<CompressedBatchOfRows> GetBatchOfRows(
            EnumerableRequestId requestId,
            int batchNumber,
            CancellationToken cancellationToken);

        [WampProcedure("IDataSourceQueryProxyFinishGetData")]
        Task FinishGetData(
            EnumerableRequestId requestId,
            CancellationToken cancellationToken);
    }
}
