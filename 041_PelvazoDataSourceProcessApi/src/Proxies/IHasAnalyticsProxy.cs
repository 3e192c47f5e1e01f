/*
 * Declares one WAMP procedure that returns analytics for one source table, given the columns to
 * analyse and the data source settings; unlike the row calls, it takes no CancellationTokenId.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasAnalyticsProxy
    {
        [WampProcedure("IHasAnalyticsProxyGetSourceAnalytics")]
        Task<SourceAnalytics> GetSourceAnalytics(
            TableId sourceTable,
            IReadOnlyList<AnalyticsRequestColumn> columns,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
