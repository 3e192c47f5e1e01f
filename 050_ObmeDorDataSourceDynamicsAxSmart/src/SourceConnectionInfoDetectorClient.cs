/*
 * Forwards a connection detection request to the ISourceConnectionInfoDetectorProxy through the
 * shared data source client, in the same way the calendars client reaches its proxy. The lambda
 * calls the proxy with the captured settings and the token Get supplies, while the timeout and the
 * caller's token go to Get as given; this proxy interface is the one whose assembly
 * DynamicsAxPackages reports as the client API assembly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart;

/// <summary>
/// Communication to detect information for the connection between this host and Dynamics Ax.
/// </summary>
[InstancePerLifetimeScope(As = new[] { typeof(ISourceConnectionInfoDetectorClient) })]
public class SourceConnectionInfoDetectorClient : ISourceConnectionInfoDetectorClient
{
    private readonly IDataSourceClient _client;

    public SourceConnectionInfoDetectorClient(IDataSourceClient client)
    {
        _client = client;
    }

    public Task<DatabaseConnectionInfo> DetectSourceConnectionInfo(
        IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout,
        CancellationToken cancellationToken)
    {
        return _client.Get<DatabaseConnectionInfo, ISourceConnectionInfoDetectorProxy>(
            dataSource,
            ( p, ct ) => p.DetectSourceConnectionInfo( dataSourceSettingsDto, ct ),
            proxyTimeout,
            cancellationToken );
    }
}
