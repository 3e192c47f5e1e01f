/*
 * Fetches the column schema for one virtual table of a configured data source. The table ID is
 * converted to its serialization model. The effective settings, built from the data source and any
 * overrides, are converted the same way. Both are sent to the table schema client along with the
 * preview row count, and the returned columns are converted back into SourceSchemaColumn values.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Serilog;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
namespace ObmeDor.UI.DataSource;

/// <summary>
/// Registered per lifetime scope as ISourceSchemaFetcher, so one instance is shared within each
/// scope.
/// </summary>
[InstancePerLifetimeScope(As = new[] { typeof(ISourceSchemaFetcher) })]
public class SourceSchemaFetcher : ISourceSchemaFetcher
{
    private readonly IDataSourceTableSchemasClient dataSourceClient;
    private readonly IVirtualTableIdConverter virtualTableIdConverter;
    private readonly ISourceColumnsConverter sourceColumnsConverter;
    private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
    private readonly IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider;
    private readonly ILogger logger;

    public SourceSchemaFetcher(
        IDataSourceTableSchemasClient dataSourceClient,
        IVirtualTableIdConverter virtualTableIdConverter,
        ISourceColumnsConverter sourceColumnsConverter,
        IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
        IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider,
        ILogger logger)
    {
        this.dataSourceClient = dataSourceClient;
        this.virtualTableIdConverter = virtualTableIdConverter;
        this.sourceColumnsConverter = sourceColumnsConverter;
        this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        this.effectiveDataSourceSettingsProvider = effectiveDataSourceSettingsProvider;
        this.logger = logger;
    }

    public async Task<IReadOnlyList<SourceSchemaColumn>> FetchSchema(IDataSourceSettingOverrides? settingsOverrides, VirtualTableId virtualTable,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        var tableId = virtualTableIdConverter.ToSerializationModel(virtualTable);

        // Overrides may be null and are passed straight to the settings provider, which produces
        // the effective settings that are then converted for the request.
        var settings = dataSourceSettingsCollectionConverter.ToSerializationModel(effectiveDataSourceSettingsProvider.EffectiveSettings(dataSource, settingsOverrides, cancellationToken));

        // Passes the data source's preview row count, a 60-minute timeout and the injected logger
        // along with the request.
        var sourceColumns = await dataSourceClient
            .GetTableColumns(dataSource, tableId, settings, dataSource.PreviewSettings.NumberOfRows, TimeSpan.FromMinutes(60), logger, cancellationToken).ConfigureAwait(false);


        return sourceColumnsConverter.FromSerializationModel(sourceColumns).ToSourceSchemaColumn();
    }
}
