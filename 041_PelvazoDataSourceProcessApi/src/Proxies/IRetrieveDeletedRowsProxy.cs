/*
 * Declares the WAMP contract for reading deleted rows in steps. PrepareGetDeletedRows takes a
 * table, the settings, the columns and a DateTime cut-off, and returns an EnumerableRequestId.
 * GetBatchOfRows then fetches compressed rows by that id and a batch number, and
 * FinishGetDeletedRows ends the request.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IRetrieveDeletedRowsProxy
    {
        [WampProcedure("IRetrieveDeletedRowsProxyPrepareGetDeletedRows")]
        Task<EnumerableRequestId> PrepareGetDeletedRows(
            DataSourceTable dataSourceTable,
            DataSourceSettingCollection settings,
            IReadOnlyList<ColumnNameAndDataType> columns,
            DateTime deletedAfter,
            BatchOptions batchOptions,
            CancellationTokenId cancellationTokenId,
            CancellationToken cancellationToken);

        [WampProcedure("IRetrieveDeletedRowsProxyGetBatchOfRows")]
        Task<CompressedBatchOfRows> GetBatchOfRows(
            EnumerableRequestId requestId,
            int batchNumber,
            CancellationToken cancellationToken);

        /// <summary>
        /// Unlike the other two row contracts, the finish call here is named FinishGetDeletedRows,
        /// and its procedure string follows that name.
        /// </summary>
        [WampProcedure("IRetrieveDeletedRowsProxyFinishGetDeletedRows")]
        Task FinishGetDeletedRows(
            EnumerableRequestId requestId,
            CancellationToken cancellationToken);
    }
}
