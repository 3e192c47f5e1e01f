/*
 * Declares one WAMP procedure that takes data source settings and returns a read-only list of
 * Diagnostic entries; it can be cancelled only through the local token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasDiagnosticsProxy
    {
        [WampProcedure("IHasDiagnosticsProxyGetDiagnostics")]
        Task<IReadOnlyList<Diagnostic>> GetDiagnostics(
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
