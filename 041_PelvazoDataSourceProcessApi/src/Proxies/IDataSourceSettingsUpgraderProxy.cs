/*
 * Declares one WAMP procedure that takes a settings collection and a target version string and
 * returns a settings collection for that version.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IDataSourceSettingsUpgraderProxy
    {
        [WampProcedure("IDataSourceSettingsUpgraderProxyUpgradeSettings")]
        Task<DataSourceSettingCollection> UpgradeSettings(
            DataSourceSettingCollection fromVersionSettings,
            string toVersion,
            CancellationToken cancellationToken);
    }
}
