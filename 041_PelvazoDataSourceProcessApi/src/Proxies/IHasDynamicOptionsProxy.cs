/*
 * Declares one WAMP procedure that returns LabeledOption entries for the setting named by
 * settingsKey, with the whole settings collection passed alongside that key.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasDynamicOptionsProxy
    {
        [WampProcedure("IHasDynamicOptionsProxyGetDynamicOptions")]
        Task<IReadOnlyList<LabeledOption>> GetDynamicOptions(
            string settingsKey,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
