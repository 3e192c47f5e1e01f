/*
 * Declares two WAMP procedures: GetCompanies lists Company entries for the given settings, and
 * GetCompanyTables turns one TableId into a list of CompanyTableId entries.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasDataSourceCompaniesProxy
    {
        [WampProcedure("IHasDataSourceCompaniesProxyGetCompanies")]
        Task<IReadOnlyList<Company>> GetCompanies(
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);

        /// <summary>
        /// Settings come before the TableId here, the reverse of GetTableColumns and
        /// GetSourceTableIds, so keep the order when calling.
        /// </summary>
        [WampProcedure("IHasDataSourceCompaniesProxyGetCompanyTables")]
        Task<IReadOnlyList<CompanyTableId>> GetCompanyTables(
            DataSourceSettingCollection settings,
            TableId tableId,
            CancellationToken cancellationToken);
    }
}
