/*
 * Fetches the dynamic option list for one setting of a configured data source. It hands
 * IDataSourceClient a call to make on IHasDynamicOptionsProxy, together with the proxy timeout and
 * the caller's cancellation token.
 */
using Autofac;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSourceMetadata;

[InstancePerLifetimeScope(As = new[] { typeof(IHasDynamicOptionsClient) })]
public class HasDynamicOptionsClient : IHasDynamicOptionsClient
{
    private readonly IDataSourceClient _client;

    public HasDynamicOptionsClient(IDataSourceClient client)
    {
        _client = client;
    }

    // The lambda forwards its own token ct to the proxy rather than cancellationToken, so the
    // token the client supplies for the proxied call is the one the proxy sees.
    public Task<IReadOnlyList<LabeledOption>> GetDynamicOptions(IConfiguredDataSource dataSource, string settingsKey,
        DataSourceSettingCollection settingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken) =>
        _client.Get(dataSource,
            (IHasDynamicOptionsProxy proxy, CancellationToken ct) =>
                proxy.GetDynamicOptions(settingsKey, settingsDto, ct),
            proxyTimeout,
            cancellationToken);
}
