/*
 * Declares one WAMP procedure that takes a DataSourceTables value and the data source settings and
 * returns a DataSourceTrackingDeleteTables result for them.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasRowDeleteSupportProxy
    {
        [WampProcedure("IHasRowDeleteSupportProxyGetDeleteTrackingTables")]
        Task<DataSourceTrackingDeleteTables> GetDeleteTrackingTables(
            DataSourceTables dataSourceTables,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
