/*
 * Declares one WAMP procedure that takes only data source settings and a cancellation token and
 * returns a SourceCollation for that source.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Collations;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasCollationProxy
    {
        [WampProcedure("IHasCollationProxyGetCollation")]
        Task<SourceCollation> GetCollation(
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
