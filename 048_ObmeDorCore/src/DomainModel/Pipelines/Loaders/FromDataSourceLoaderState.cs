/*
 * Holds the persisted settings of a data-source loader: the data source reference, the serialized
 * source schema, filter settings, override flags, and the incremental, partition and auto-load
 * configurations. One constructor creates a new loader with default configurations. The other
 * restores every value and passes data info and keys to the base state. Data-source setting
 * overrides are replaced as a whole rather than edited in place: changing the data source resets
 * them to None, and updating one setting builds a new override object. SourceTableSchema and
 * SystemColumns are recomputed from the serialized schema on each read.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public abstract class FromDataSourceLoaderState : LoaderState, 
    IFromDataSourceLoaderState
{

    /// <summary>
    /// New-loader constructor: the filter and override collections come from their initializers,
    /// the serialized schema stays null so SourceTableSchema yields an empty schema, and every
    /// override flag starts false.
    /// </summary>
    protected FromDataSourceLoaderState(IDataSourceReferenceState dataSource, SourceLoadType sourceLoadType)
    {
        DataSource = dataSource;
        SourceLoadType = sourceLoadType;
        ConfiguredSourceIncrementalSettings = new ConfiguredSourceIncrementalSettings();
        BulkIncrementalPartitionConfiguration = BulkIncrementalPartitionConfiguration.Default;
        AutoLoadSettings = AutoLoadSettings.Default;
        PartitionConfiguration = PartitionConfiguration.Default;
        
        ConfiguredWarehouseIncrementalSettings = new ConfiguredWarehouseAndCubeIncrementalSettings(
            IncrementalLoadType.AddAndUpdate, IncrementalLoadType.Add);
    }
    /// <summary>
    /// Restoring constructor. Getter-only collections set here replace their initializer values,
    /// and a null sourceSchema is allowed.
    /// </summary>
    protected FromDataSourceLoaderState(
        IDataSourceReferenceState dataSource,
        IDataSourceSettingOverrides serializableDataSourceSettings,
        FromSourceLoaderOverrideSettings overrideSettings,
        IStepDataInfo dataInfo,
        ISourceSchema? sourceSchema,
        LoaderFilterSettings filterSettings,
        LoaderGlobalDateFilterSettings globalDateFilterSettings,
        bool overrideSourceIncrementalSettings,
        SourceLoadType sourceLoadType,
        ConfiguredSourceIncrementalSettings configuredSourceIncrementalSettings,
        BulkIncrementalPartitionConfiguration bulkIncrementalPartitionConfiguration,
        AutoLoadSettings autoLoadSettings,
        PartitionConfiguration partitionConfiguration,
        bool overrideWarehouseIncrementalSettings,
        ConfiguredWarehouseAndCubeIncrementalSettings configuredWarehouseIncrementalSettings,
        bool overrideDataSourceSettings,
        ILocalColumnReference? primaryKeyColumn,
        IEnumerable<ILocalColumnReference>? additionalKeys
    )
        : base(dataInfo, primaryKeyColumn, additionalKeys)

    {
        DataSource = dataSource;
        OverrideSettings = overrideSettings;
        ConfiguredSourceIncrementalSettings = configuredSourceIncrementalSettings;
        BulkIncrementalPartitionConfiguration = bulkIncrementalPartitionConfiguration;
        AutoLoadSettings = autoLoadSettings;
        ConfiguredWarehouseIncrementalSettings = configuredWarehouseIncrementalSettings;
        SerializableSourceSchema = sourceSchema;
        FilterSettings = filterSettings;
        GlobalDateFilterSettings = globalDateFilterSettings;
        OverrideSourceIncrementalSettings = overrideSourceIncrementalSettings;
        OverrideWarehouseIncrementalSettings = overrideWarehouseIncrementalSettings;
        SerializableDataSourceSettingsOverrides = serializableDataSourceSettings;
        OverrideDataSourceSettings = overrideDataSourceSettings;
        SourceLoadType = sourceLoadType;
        PartitionConfiguration = partitionConfiguration;
    }
    
    public bool OverrideDataSourceSettings { get; set; }
    
    /// <summary>
    /// A missing serialized schema gives a new empty SourceSchema on every read, not a shared
    /// instance.
    /// </summary>
    public ISourceSchema SourceTableSchema => SerializableSourceSchema ?? new SourceSchema();

    public LoaderFilterSettings FilterSettings { get; } = new();

    public LoaderGlobalDateFilterSettings GlobalDateFilterSettings { get; } = new();

    /// <summary>
    /// Starts as None; the private setter means only the two methods below can replace it.
    /// </summary>
    public IDataSourceSettingOverrides SerializableDataSourceSettingsOverrides { get; private set; } =
        DataSourceSettingOverrides.None();

    public ISourceSchema? SerializableSourceSchema { get; set; }

    /// <summary>
    /// A single object created with the state and exposed by the loader as PreviewTableLock, so
    /// callers sharing this state lock on the same instance.
    /// </summary>
    public object PreviewTableLock { get; } = new();

    public FromSourceLoaderOverrideSettings OverrideSettings { get; } = new();
    
    public SourceLoadType SourceLoadType { get; set; }
    
    public bool OverrideSourceIncrementalSettings { get; set; }
    
    public ConfiguredSourceIncrementalSettings ConfiguredSourceIncrementalSettings { get; set; }
    
    public BulkIncrementalPartitionConfiguration BulkIncrementalPartitionConfiguration { get; set; }
    
    public AutoLoadSettings AutoLoadSettings { get; set; }

    public PartitionConfiguration PartitionConfiguration { get; set; }
    
    public bool OverrideWarehouseIncrementalSettings { get; set; }

    public ConfiguredWarehouseAndCubeIncrementalSettings ConfiguredWarehouseIncrementalSettings { get; set; }

    public IDataSourceReferenceState DataSource { get; private set; }

    /// <summary>
    /// Switching data sources discards every stored override, but the OverrideDataSourceSettings
    /// flag keeps its value.
    /// </summary>
    public void SetDataSourceAndReinitializeDataSourceSettings(IDataSourceReferenceState dataSource)
    {
        DataSource = dataSource;
        SerializableDataSourceSettingsOverrides = DataSourceSettingOverrides.None();
    }

    public void UpdateOverridableDataSourceSetting(IDataSourceSetting setting)
    {
        // Two settings count as the same when their Key values are equal; the values themselves
        // are not compared.
        var comparer = new LambdaComparer<IDataSourceSetting>((sourceSetting, dataSourceSetting) => sourceSetting.Key == dataSourceSetting.Key);

        // ChangeSetting runs first. Union with the key comparer then adds the setting when the
        // changed list has no entry with that key, so a key not yet overridden is still stored.
        // The version comes from ChangeSetting's result.
        var updatedSettings = SerializableDataSourceSettingsOverrides.ChangeSetting(setting);
        
        var addedSettings = updatedSettings.Settings.Union(setting.ToEnumerable(), comparer).ToList();

        SerializableDataSourceSettingsOverrides = new DataSourceSettingOverrides(addedSettings, updatedSettings.Version);
    }

    /// <summary>
    /// A new set is built on each read from the columns flagged IsSystem, so an empty or missing
    /// schema yields an empty set.
    /// </summary>
    public HashSet<ColumnId> SystemColumns =>
       new(
            SourceTableSchema.Columns.Where(c => c.IsSystem).Select(FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn)
        );

    /// <summary>
    /// Subclasses decide which source columns are selected; the loader builds its staging schema
    /// from this list.
    /// </summary>
    public abstract IReadOnlyList<SourceSchemaColumn> SelectedColumns { get; }
}
