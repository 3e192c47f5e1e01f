/*
 * Declares one WAMP procedure that takes only data source settings and returns a default name as a
 * string.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasCustomDefaultNameProxy
    {
        [WampProcedure("IHasCustomDefaultNameProxyDefaultName")]
        Task<string> DefaultName(
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
