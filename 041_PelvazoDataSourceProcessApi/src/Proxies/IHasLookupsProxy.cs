/*
 * Declares one WAMP procedure that returns SourceLookup entries for one table and a list of column
 * names, given the data source settings; the table comes first and the settings last.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasLookupsProxy
    {
        [WampProcedure("IHasLookupsProxyGetLookups")]
        Task<IReadOnlyList<SourceLookup>> GetLookups(
            TableId virtualTable,
            IReadOnlyList<string> columnNames,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
