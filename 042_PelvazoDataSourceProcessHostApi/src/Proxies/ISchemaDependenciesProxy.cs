/*
 * WAMP contract that returns, in a single call, a read-only list of table dependencies, each
 * pairing a data source table with source columns.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSourceProcess.Host.Api.Dto;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface ISchemaDependenciesProxy
    {
        [WampProcedure("ISchemaDependenciesProxyGetTableDependencies")]
        Task<IReadOnlyList<TableDependency>> GetTableDependencies(CancellationToken cancellationToken);
    }
}
