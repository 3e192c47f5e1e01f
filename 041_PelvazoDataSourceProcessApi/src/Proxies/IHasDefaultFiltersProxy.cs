/*
 * Declares one WAMP procedure that returns a default filter as a ClauseGroup of DefaultClause,
 * given a table, the data source settings and a list of column names.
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
    public interface IHasDefaultFiltersProxy
    {
        [WampProcedure("IHasDefaultFiltersProxyGetDefaultFilter")]
        Task<ClauseGroup<DefaultClause>> GetDefaultFilter(
            TableId tableId,
            DataSourceSettingCollection settings,
            IReadOnlyList<string> columnNames,
            CancellationToken cancellationToken);
    }
}
