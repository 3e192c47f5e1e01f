/*
 * Declares one WAMP procedure that takes a set of TableIds and the data source settings and
 * returns the SourceRelationship entries among those tables.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasRelationshipsProxy
    {
        [WampProcedure("IHasRelationshipsProxyReadRelationshipsBetween")]
        Task<IReadOnlyList<SourceRelationship>> ReadRelationshipsBetween(
            IEnumerable<TableId> tables,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
