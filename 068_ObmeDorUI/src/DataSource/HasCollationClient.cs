/*
 * Fetches a source collation through the generic data source client by opening an
 * IHasCollationProxy for the given connection and calling its GetCollation with the settings DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto.Collations;
using Pelvazo.DataSourceProcess.Api.Proxies;

namespace ObmeDor.UI.DataSource;

[InstancePerLifetimeScope(As = new[] { typeof(IHasCollationClient) })]
public class HasCollationClient: IHasCollationClient
{
    private readonly IDataSourceClient _client;
    public HasCollationClient(IDataSourceClient client)
    {
        _client = client;
    }
    public Task<SourceCollation> GetCollation(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout, CancellationToken cancellationToken)
    {
        // The token passed into the proxy lambda is the one the client supplies, not
        // cancellationToken itself; the timeout and the outer token go to Get.
        return _client.Get<SourceCollation, IHasCollationProxy>(dataSource, 
            (proxy, ct) => proxy.GetCollation(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
    }
}
