/*
 * Declares one WAMP procedure that takes TableIds and data source settings and returns
 * SourceTableDescription entries for those tables; it can be cancelled only through the local
 * token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasTableDescriptionsProxy
    {
        [WampProcedure("IHasTableDescriptionsProxyReadTableDescriptions")]
        Task<IReadOnlyList<SourceTableDescription>> ReadTableDescriptions(
            IEnumerable<TableId> tableIds,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
