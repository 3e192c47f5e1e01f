/*
 * Company-qualified twin of IBasicDataSourceTableProxy, with the same PrepareGetData,
 * GetBatchOfRows and FinishGetData sequence. Here the table is a CompanyTableId and every
 * procedure name carries this interface's prefix.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface ICompanyDataSourceTableProxy
    {
        /// <summary>
        /// Returns the EnumerableRequestId that both procedures below take; rowCount is nullable.
        /// </summary>
        [WampProcedure("ICompanyDataSourceTableProxyPrepareGetData")]
        Task<EnumerableRequestId> PrepareGetData(
            CompanyTableId companyTable,
            DataSourceSettingCollection settings,
            IReadOnlyList<ColumnNameAndDataType> columns,
            ClauseGroup<FilterClause> filter,
            int? rowCount,
            BatchOptions batchOptions,
            CancellationTokenId cancellationTokenId, CancellationToken cancellationToken);

        [WampProcedure("ICompanyDataSourceTableProxyGetBatchOfRows")]
        Task<CompressedBatchOfRows> GetBatchOfRows(EnumerableRequestId requestId, int batchNumber,
            CancellationToken cancellationToken);

        [WampProcedure("ICompanyDataSourceTableProxyFinishGetData")]
        Task FinishGetData(EnumerableRequestId requestId, CancellationToken cancellationToken);
    }
}
