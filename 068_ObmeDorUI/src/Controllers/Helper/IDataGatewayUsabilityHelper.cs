/*
 * Decides asynchronously whether to display a gateway for data source properties, and whether to
 * set one for a data source resource.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IDataGatewayUsabilityHelper {
        Task<bool> ShouldDisplayGateway(DataSourceResourceProperties ds, CancellationToken cancellationToken);
        Task<bool> ShouldSetGateway(IDataSourceResource ds, CancellationToken cancellationToken);
    }
}
