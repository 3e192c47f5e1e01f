/*
 * Describes a loader that reads from a data source: the source reference, the filter and global
 * date filter settings, the selected columns and source schema, and the load behavior. Several
 * settings come as an override flag next to a configured value: data source settings, source
 * incremental settings and warehouse incremental settings. SourceLoadSettings is read-only, beside
 * the settable configured values.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceLoader : ILoader, IOverridesManager
{
    IDataSourceReference DataSource { get; }
    FromSourceLoaderOverrideSettings OverrideSettings { get; }
    LoaderFilterSettings FilterSettings { get; }
    LoaderGlobalDateFilterSettings GlobalDateFilterSettings { get; }
    bool IsFilterable { get; }
    bool IncrementalFiltersOnly { get; }
    bool SupportsRowDeletes { get; }
    bool OverrideDataSourceSettings { get; set; }
    IDataSourceSettingOverrides DataSourceSettingsOverrides { get; }
    ISourceSchema SourceTableSchema { get; }
    IReadOnlyList<SourceSchemaColumn> SelectedColumns { get; }
    HashSet<ColumnId> SourceSystemColumns { get; }
    SourceLoadType SourceLoadType { get; set; }
    bool OverrideSourceIncrementalSettings { get; set; }

    DerivedSourceLoadSettings SourceLoadSettings { get; }
    ConfiguredSourceIncrementalSettings ConfiguredSourceIncrementalSettings { get; set; }

    BulkIncrementalPartitionConfiguration BulkIncrementalPartition { get; set; }

    AutoLoadSettings AutoLoadSettings { get; set; }

    PartitionConfiguration PartitionConfiguration { get; set; }

    bool OverrideWarehouseIncrementalSettings { get; set; }
    ConfiguredWarehouseAndCubeIncrementalSettings ConfiguredWarehouseIncrementalSettings { get; set; }

    /// <summary>
    /// Changes the data source together with its settings; DataSource itself has no setter, so this
    /// is the way to replace it through this interface.
    /// </summary>
    void SetDataSourceAndReinitializeDataSourceSettings(IDataSourceReferenceState dataSource);

    /// <summary>
    /// DataSourceSettingsOverrides has no setter, so individual settings change through this
    /// method.
    /// </summary>
    void UpdateOverridableDataSourceSetting(IDataSourceSetting setting);
    object PreviewTableLock { get; }
}
