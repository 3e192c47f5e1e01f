/*
 * Decides asynchronously whether a data source resource should go through a data gateway.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

public interface IShouldUseDataGatewayJudge
{
    Task<bool> ShouldUseDataGatewayAsync(IDataSourceResource dataSourceResource, CancellationToken cancellationToken);
}
