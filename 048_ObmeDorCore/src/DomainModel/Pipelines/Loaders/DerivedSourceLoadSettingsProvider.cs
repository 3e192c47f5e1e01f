using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The source load settings of a loader (written from its callers: the source load plan resolver reads the result, and
/// <see cref="DerivedIncrementalLoadSettingsProvider"/> holds the older form of the same rules). A setting that can't
/// be honoured falls back to a full refresh; it never fails the load.
/// </summary>
[SingleInstance(As = new[] { typeof(IDerivedSourceLoadSettingsProvider) })]
public class DerivedSourceLoadSettingsProvider : IDerivedSourceLoadSettingsProvider
{
    private readonly ITimestampColumnSettingsValidator _timestampColumnSettingsValidator;
    private readonly IPartitioningSettingsValidator _partitioningSettingsValidator;
    private readonly IBulkIncrementalPartitionConfigurationValidator _bulkIncrementalPartitioningValidator;

    public DerivedSourceLoadSettingsProvider(ITimestampColumnSettingsValidator timestampColumnSettingsValidator,
        IPartitioningSettingsValidator partitioningSettingsValidator,
        IBulkIncrementalPartitionConfigurationValidator bulkIncrementalPartitioningValidator)
    {
        _timestampColumnSettingsValidator = timestampColumnSettingsValidator;
        _partitioningSettingsValidator = partitioningSettingsValidator;
        _bulkIncrementalPartitioningValidator = bulkIncrementalPartitioningValidator;
    }

    public DerivedSourceLoadSettings GetSettings(IFromDataSourceLoader loader, IPipelineTableSchema sourceSchema,
        IPipelineTableSchema stagingSchema, IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings)
    {
        switch (loader.SourceLoadType)
        {
            case SourceLoadType.FullRefresh:
                return FullLoad;
            case SourceLoadType.OneTime:
                return FullLoad with { DataLoadingStrategy = DataLoadingStrategy.LoadOnce };
            case SourceLoadType.Partitioned:
                return GetPartitionedSettings(loader, sourceSchema, stagingSchema);
            case SourceLoadType.Incremental:
                return GetIncrementalSettings(loader, sourceSchema, stagingSchema, dataSourceIncrementalSettings);
            case SourceLoadType.Auto:
                return GetAutoSettings(loader, sourceSchema, stagingSchema);
            default:
                throw new System.ArgumentOutOfRangeException(nameof(loader.SourceLoadType), loader.SourceLoadType, null);
        }
    }

    private static DerivedSourceLoadSettings FullLoad =>
        new(null, null, DeleteHandlingStrategy.IgnoreDeletes, DataLoadingStrategy.AlwaysLoad, null);

    private static bool CanFilterIncrementally(IFromDataSourceLoader loader) =>
        loader.IsFilterable || loader.IncrementalFiltersOnly;

    private DerivedSourceLoadSettings GetPartitionedSettings(IFromDataSourceLoader loader,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
    {
        if (!ModellerCoreSwitch.WarehousePartitioning.Enabled || !loader.IsFilterable ||
            !_partitioningSettingsValidator.AreSettingValid(loader.PartitionConfiguration, sourceSchema, stagingSchema, loader.Keys))
        {
            return FullLoad;
        }
        return FullLoad with { PartitionLoadSettings = loader.PartitionConfiguration };
    }

    /// <summary>
    /// The loader's override when it is valid, else the data source's timestamp settings when they are valid, else a
    /// full load. Deletes are taken where the source can capture them.
    /// </summary>
    private DerivedSourceLoadSettings GetIncrementalSettings(IFromDataSourceLoader loader,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema,
        IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings)
    {
        if (!CanFilterIncrementally(loader))
        {
            return FullLoad;
        }

        var timestampSettings =
            (loader.OverrideSourceIncrementalSettings
                ? ValidOrNone(loader, sourceSchema, stagingSchema, loader.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings)
                : Maybe.None<IncrementalLoadTimestampColumnSettings>())
            .OrMaybe(() => ValidOrNone(loader, sourceSchema, stagingSchema, dataSourceIncrementalSettings));

        return timestampSettings.Match(
            settings => new DerivedSourceLoadSettings(settings,
                GetBulkIncrementalPartitionConfiguration(loader.BulkIncrementalPartition, sourceSchema, stagingSchema),
                DeleteHandlingStrategy.PreferDeletes, DataLoadingStrategy.AlwaysLoad, null),
            () => FullLoad);
    }

    /// <summary>
    /// Auto loads read the loader's <see cref="AutoLoadSettings"/>: rows are tracked by the modified-date column; the
    /// created-date column bounds the active range (all data active: no bound; inactive: only new rows, tracked by
    /// the created-date column). A table that has deletes must synchronize them. With no usable column the table is
    /// loaded in full.
    /// </summary>
    private DerivedSourceLoadSettings GetAutoSettings(IFromDataSourceLoader loader,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
    {
        var auto = loader.AutoLoadSettings ?? AutoLoadSettings.Default;
        if (!CanFilterIncrementally(loader))
        {
            return FullLoad;
        }

        var trackedColumn = auto.ActiveDataRange == ActiveDataRange.Inactive
            ? auto.CreatedDateColumnName ?? auto.ModifiedDateColumnName
            : auto.ModifiedDateColumnName;
        if (string.IsNullOrEmpty(trackedColumn))
        {
            return FullLoad;
        }

        var timestampSettings = new IncrementalLoadTimestampColumnSettings(trackedColumn,
            TimestampComparisonOperator.GreaterThan, "");
        if (!_timestampColumnSettingsValidator.AreSettingValid(timestampSettings, sourceSchema, stagingSchema, loader.Keys))
        {
            return FullLoad;
        }

        return new DerivedSourceLoadSettings(timestampSettings, null,
            auto.HasDeletes ? DeleteHandlingStrategy.EnforceDeletes : DeleteHandlingStrategy.IgnoreDeletes,
            DataLoadingStrategy.AlwaysLoad,
            GetActiveRange(auto));
    }

    private static ActiveRange? GetActiveRange(AutoLoadSettings auto)
    {
        if (string.IsNullOrEmpty(auto.CreatedDateColumnName))
        {
            return null;
        }
        ActiveRangeSpan? span = auto.ActiveDataRange switch
        {
            ActiveDataRange.OneMonth => ActiveRangeSpan.OneMonth,
            ActiveDataRange.ThreeMonths => ActiveRangeSpan.ThreeMonths,
            ActiveDataRange.SixMonths => ActiveRangeSpan.SixMonths,
            ActiveDataRange.OneYear => ActiveRangeSpan.OneYear,
            ActiveDataRange.TwoYears => ActiveRangeSpan.TwoYears,
            ActiveDataRange.FiveYears => ActiveRangeSpan.FiveYears,
            ActiveDataRange.TenYears => ActiveRangeSpan.TenYears,
            _ => null
        };
        return span is { } s ? new ActiveRange(auto.CreatedDateColumnName!, s) : null;
    }

    private Maybe<IncrementalLoadTimestampColumnSettings> ValidOrNone(IFromDataSourceLoader loader,
        IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema,
        IncrementalLoadTimestampColumnSettings settings)
    {
        if (settings == null || !_timestampColumnSettingsValidator.AreSettingValid(settings, sourceSchema, stagingSchema, loader.Keys))
        {
            return Maybe.None<IncrementalLoadTimestampColumnSettings>();
        }
        return settings;
    }

    /// <summary>
    /// Bulk partitioning is optional: an invalid bulk configuration leaves the timestamp settings in use.
    /// </summary>
    private PartitionConfiguration? GetBulkIncrementalPartitionConfiguration(
        BulkIncrementalPartitionConfiguration configuration, IPipelineTableSchema sourceSchema,
        IPipelineTableSchema stagingSchema)
    {
        if (configuration == null || !configuration.Enabled ||
            !_bulkIncrementalPartitioningValidator.AreSettingValid(configuration, sourceSchema, stagingSchema))
        {
            return null;
        }
        return configuration.ToPartitionConfiguration();
    }
}
