using ObmeDor.Core.Analytics;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Source;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Object providing the basic structure to fork and edit a From Data Source loader.
/// </summary>
public interface IFromDataSourceLoaderState : ILoaderState
{
    /// <summary>
    /// The data source reference.
    /// </summary>
    IDataSourceReferenceState DataSource { get; }

    /// <summary>
    /// Override settings.
    /// </summary>
    FromSourceLoaderOverrideSettings OverrideSettings { get; }

    /// <summary>
    /// The loader's filters.
    /// </summary>
    LoaderFilterSettings FilterSettings { get; }

    /// <summary>
    /// The filter's global date filter settings.
    /// </summary>
    LoaderGlobalDateFilterSettings GlobalDateFilterSettings { get; }

    /// <summary>
    /// True if we should override our source datasource settings
    /// by our own setting overrides.
    /// </summary>
    bool OverrideDataSourceSettings { get; set; }
    /// <summary>
    /// Replaces the data source and resets the overridable settings derived from it, so settings
    /// from the previous source are not carried over to the new one.
    /// </summary>
    void SetDataSourceAndReinitializeDataSourceSettings(IDataSourceReferenceState dataSource);
    /// <summary>
    /// Records a single overridable setting against the current data source; only relevant while
    /// OverrideDataSourceSettings is true.
    /// </summary>
    void UpdateOverridableDataSourceSetting(IDataSourceSetting setting);

    /// <summary>
    /// The selected source schema to build the loader on.
    /// </summary>
    ISourceSchema SourceTableSchema { get; }

    /// <summary>
    /// The currently selected columns from the source schema.
    /// </summary>
    IReadOnlyList<SourceSchemaColumn> SelectedColumns { get; }

    /// <summary>
    /// Thread Lock that must be aquired before we modify SelectedColumns and SourceTableSchema
    /// which may be used simultaneous in other threads to generate source table preview data.
    /// </summary>
    object PreviewTableLock { get; }

    /// <summary>
    /// The determined SourceLoadType.
    /// </summary>
    SourceLoadType SourceLoadType { get; set; }

    /// <summary>
    /// True if we should override our source incremental settings
    /// by our derived incremental settings.
    /// </summary>
    bool OverrideSourceIncrementalSettings { get; set; }

    /// <summary>
    /// The configured source incremental settings for incremental extraction
    /// that match our configured source schema.
    /// </summary>
    ConfiguredSourceIncrementalSettings ConfiguredSourceIncrementalSettings { get; set; }

    /// <summary>
    /// Configured settings for bulk or hybrid incremental processing with a partitioning column.
    /// </summary>
    BulkIncrementalPartitionConfiguration BulkIncrementalPartitionConfiguration { get; set; }

    /// <summary>
    /// Settings for the auto load column setting
    /// </summary>
    public AutoLoadSettings AutoLoadSettings { get; set; }

    /// <summary>
    /// Configured settings for partitioning a source loader, which
    /// can be combined with BulkIncremental settings and
    /// will only produce a modified rowset when one of the partitions
    /// changes between the old and new source
    /// </summary>
    PartitionConfiguration PartitionConfiguration { get; set; }

    /// <summary>
    /// True if we should override our warehouse incremental settings by our derived incremental settings.
    /// </summary>
    bool OverrideWarehouseIncrementalSettings { get; set; }

    /// <summary>
    /// The warehouse incremental settings (for the cube or process stage) that match this loader's configured source incremental settings.
    /// </summary>
    ConfiguredWarehouseAndCubeIncrementalSettings ConfiguredWarehouseIncrementalSettings { get; set; }
    /// <summary>
    /// Persisted form of the source schema, kept separate from SourceTableSchema so the state can
    /// be serialized and restored.
    /// </summary>
    ISourceSchema SerializableSourceSchema { get; set; }
    /// <summary>
    /// Persisted form of the data source setting overrides; read-only, so it is edited through
    /// UpdateOverridableDataSourceSetting.
    /// </summary>
    IDataSourceSettingOverrides SerializableDataSourceSettingsOverrides { get; }

    /// <summary>
    /// System columns in the source schema, used for things like leading up to the
    /// rows still existing check.
    /// </summary>
    HashSet<ColumnId> SystemColumns { get; }
}
