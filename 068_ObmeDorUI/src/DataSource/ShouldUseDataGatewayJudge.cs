using System.Threading;
using System.Threading.Tasks;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A data source resource goes through the data gateway when its connector, with the resource's settings and stored
/// file, supports data gateways (the same judge the configured data source applies to its gateway id).
/// </summary>
public class ShouldUseDataGatewayJudge : IShouldUseDataGatewayJudge
{
    private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;
    private readonly IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge;

    public ShouldUseDataGatewayJudge(ILatestDataSourceMetadataProvider dataSourceMetadataProvider, IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge)
    {
        this.dataSourceMetadataProvider = dataSourceMetadataProvider;
        this.supportsDataGatewaysJudge = supportsDataGatewaysJudge;
    }

    public async Task<bool> ShouldUseDataGatewayAsync(IDataSourceResource dataSourceResource, CancellationToken cancellationToken)
    {
        var metadata = await dataSourceMetadataProvider.GetMetadataAsync(dataSourceResource.Data.PackageId, cancellationToken).ConfigureAwait(false);
        return supportsDataGatewaysJudge.SupportsDataGateways(metadata, dataSourceResource.Data.Settings, dataSourceResource.StoredFile);
    }
}
