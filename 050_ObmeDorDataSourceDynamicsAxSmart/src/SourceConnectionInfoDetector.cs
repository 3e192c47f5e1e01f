/*
 * Finds connection information for a configured Dynamics AX data source: its settings are
 * converted to the transfer form, the detector client asks the proxy with a fixed 60 minute
 * timeout, and the returned transfer object is converted into DetectedDatabaseConnectionInfo.
 * Unlike the calendars there is no cache here, so every call reaches the proxy, and any failure
 * from the client or either converter propagates to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.Dto;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart;

/// <summary>
/// Detect information for the connection between this host and Dynamics Ax.
/// </summary>
[InstancePerLifetimeScope(As = new[] { typeof(ISourceConnectionInfoDetector) })]
public class SourceConnectionInfoDetector : ISourceConnectionInfoDetector
{
    private readonly ISourceConnectionInfoDetectorClient _client;
    private readonly IDatabaseConnectionInfoConverter _connectionInfoConverter;
    private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

    public SourceConnectionInfoDetector(
        ISourceConnectionInfoDetectorClient client,
        IDatabaseConnectionInfoConverter connectionInfoConverter,
        IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
    {
        _client = client;
        _connectionInfoConverter = connectionInfoConverter;
        _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
    }

    public async Task<DetectedDatabaseConnectionInfo> DetectSourceConnectionInfo(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        // Conversion comes first because the client's signature takes the settings in their
        // serializable transfer form.
        var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);

        var connectionInfoDto = await _client.DetectSourceConnectionInfo(
                dataSource,
                dataSourceSettingsDto,
                TimeSpan.FromMinutes( 60 ),
                cancellationToken )
            .ConfigureAwait(false);

        var connectionInfo = _connectionInfoConverter.FromSerializationModel(connectionInfoDto);

        return connectionInfo;
    }
}
