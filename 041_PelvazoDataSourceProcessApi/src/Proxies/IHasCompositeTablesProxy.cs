/*
 * Declares one WAMP procedure that maps one TableId, together with the data source settings, to a
 * read-only list of TableIds, so input and output share the same id type.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasCompositeTablesProxy
    {
        [WampProcedure("IHasCompositeTablesProxyGetSourceTableIds")]
        Task<IReadOnlyList<TableId>> GetSourceTableIds(
            TableId tableId,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
