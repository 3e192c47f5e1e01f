/*
 * Reads rows from a configured data source, with all settings kept in a state object that the
 * loader only reads and writes through. SourceSchema is built once from the full source table
 * columns and cached. StagingSchema is rebuilt on every read from the selected columns and passed
 * to the subclass's GetStagingSchema. SetSourceSchema writes a new schema to the state and drops
 * the cache. It then clears filters and the source incremental override when the subclass is
 * neither filterable nor limited to incremental filters. SourceLoadSettings combines this loader,
 * both schemas and the resolved data source's incremental settings.
 */
using System.Diagnostics.CodeAnalysis;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public abstract class FromDataSourceLoader : Loader
    , IFromDataSourceLoader
{
    /// <summary>
    /// Every setting property below passes straight through to this object, so any other holder of
    /// the same state sees changes made here at once.
    /// </summary>
    private readonly IFromDataSourceLoaderState _state;
    private readonly IDerivedSourceLoadSettingsProvider _derivedSourceLoadSettingsProvider;

    protected readonly IDataSourceReferenceFactory DataSourceReferenceFactory;

    public abstract bool IsFilterable { get; }

    public abstract bool IncrementalFiltersOnly { get; }

    public abstract bool SupportsRowDeletes { get; }
    
    /// <summary>
    /// Cached result of SourceSchema; null means it must be rebuilt on the next read, and only
    /// SetSourceSchema resets it.
    /// </summary>
    private IPipelineTableSchema? _sourceSchema;

    protected FromDataSourceLoader(
        IFromDataSourceLoaderState state,
        IDataSourceReferenceFactory dataSourceReferenceFactory,
        IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider)
        : base(state)
    {
        _state = state;
        _derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
        DataSourceReferenceFactory = dataSourceReferenceFactory;
    }

    public override IReadOnlyList<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();

    public LoaderColumnUpdateOptions GetOverride(ColumnId columnId) =>
        _state.OverrideSettings.GetOverride(columnId);

    public void SetOverride(ColumnId columnId, LoaderColumnUpdateOptions options)
    {
        _state.OverrideSettings.SetOverride(columnId: columnId, options: options);
    }

    /// <summary>
    /// A new proxy is created from the state's stored reference on each read.
    /// </summary>
    public IDataSourceReference DataSource => DataSourceReferenceFactory.CreateDataSourceProxy(_state.DataSource);

    public FromSourceLoaderOverrideSettings OverrideSettings => _state.OverrideSettings;

    public LoaderFilterSettings FilterSettings => _state.FilterSettings;

    public LoaderGlobalDateFilterSettings GlobalDateFilterSettings => _state.GlobalDateFilterSettings;

    public bool OverrideDataSourceSettings { get => _state.OverrideDataSourceSettings; set => _state.OverrideDataSourceSettings = value; }

    /// <summary>
    /// With the flag off, None is returned even if overrides are stored, so stored overrides are
    /// kept but ignored until the flag is turned back on.
    /// </summary>
    public IDataSourceSettingOverrides DataSourceSettingsOverrides =>
        _state.OverrideDataSourceSettings
        ? _state.SerializableDataSourceSettingsOverrides
        : DataSourceSettingOverrides.None();

    public ISourceSchema SourceTableSchema => _state.SourceTableSchema;

    public IReadOnlyList<SourceSchemaColumn> SelectedColumns => _state.SelectedColumns;

    public object PreviewTableLock => _state.PreviewTableLock;

    public SourceLoadType SourceLoadType
    {
        get => _state.SourceLoadType;
        set => _state.SourceLoadType = value;
    }

    public bool OverrideSourceIncrementalSettings
    {
        get => _state.OverrideSourceIncrementalSettings;
        set => _state.OverrideSourceIncrementalSettings = value;
    }

    public ConfiguredSourceIncrementalSettings ConfiguredSourceIncrementalSettings
    {
        get => _state.ConfiguredSourceIncrementalSettings;
        set => _state.ConfiguredSourceIncrementalSettings = value;
    }

    public BulkIncrementalPartitionConfiguration BulkIncrementalPartition
    {
        get => _state.BulkIncrementalPartitionConfiguration;
        set => _state.BulkIncrementalPartitionConfiguration = value;
    }

    public AutoLoadSettings AutoLoadSettings
    {
        get => _state.AutoLoadSettings;
        set => _state.AutoLoadSettings = value;
    }

    public PartitionConfiguration PartitionConfiguration
    {
        get => _state.PartitionConfiguration;
        set => _state.PartitionConfiguration = value;
    }

    public bool OverrideWarehouseIncrementalSettings
    {
        get => _state.OverrideWarehouseIncrementalSettings;
        set => _state.OverrideWarehouseIncrementalSettings = value;
    }

    public ConfiguredWarehouseAndCubeIncrementalSettings ConfiguredWarehouseIncrementalSettings
    {
        get => _state.ConfiguredWarehouseIncrementalSettings;
        set => _state.ConfiguredWarehouseIncrementalSettings = value;
    }

    /// <summary>
    /// Computed on every read: it reads SourceSchema and StagingSchema and resolves the data
    /// source, so callers pay that cost on each access.
    /// </summary>
    public DerivedSourceLoadSettings SourceLoadSettings => _derivedSourceLoadSettingsProvider.GetSettings(
        this,
        SourceSchema,
        StagingSchema,
        DataSource.Resolve().IncrementalLoadSettings);

    public override bool IsPrimaryDataSource(IConfiguredDataSource dataSource) => Equals(dataSource, DataSource.Resolve());

    public virtual void SetDataSourceAndReinitializeDataSourceSettings(IDataSourceReferenceState dataSource) =>
        _state.SetDataSourceAndReinitializeDataSourceSettings(dataSource);

    public void UpdateOverridableDataSourceSetting(IDataSourceSetting setting) =>
        _state.UpdateOverridableDataSourceSetting(setting);

    /// <summary>
    /// The ??= builds the schema once. A later change to the state's serialized schema made without
    /// SetSourceSchema is not seen here until the cache is cleared.
    /// </summary>
    public override IPipelineTableSchema SourceSchema => 
        _sourceSchema ??= StreamInitialSchema(SourceTableSchema.Columns);

    /// <summary>
    /// Order matters: the state is updated first and the cache is cleared second, so the next
    /// SourceSchema read uses the new columns. The consistency check runs last.
    /// </summary>
    protected void SetSourceSchema(ISourceSchema schema)
    {
        _state.SerializableSourceSchema = schema;
        _sourceSchema = null;
        EnsureIncrementalLoadSettingsConsistentWithDataSource();
    }

    /// <summary>
    /// Not cached, so selection changes show up immediately, at the cost of a fresh transform on
    /// every read.
    /// </summary>
    public override IPipelineTableSchema StagingSchema => GetStagingSchema(StreamInitialSchema(SelectedColumns));

    protected abstract IPipelineTableSchema GetStagingSchema(IPipelineTableSchema streamInitialSchema);

    /// <summary>
    /// Static and builds a new transform and name generators per call, so it depends only on the
    /// columns it is given.
    /// </summary>
    private static IPipelineTableSchema StreamInitialSchema(IReadOnlyList<SourceSchemaColumn> selectedColumns)
    {
        var initialTransform = new FromDataSourceLoaderInitialStreamTransform(
            new DatabaseObjectNameGenerator(new FriendlyNameGenerator()));
        
        return initialTransform.StreamGenerateSchema(selectedColumns);
    }

    /// <summary>
    /// When either flag is true nothing changes. When both are false, existing filters are removed
    /// and the source incremental override is switched off.
    /// </summary>
    private void EnsureIncrementalLoadSettingsConsistentWithDataSource()
    {
        if (IsFilterable || IncrementalFiltersOnly)
        {
            return;
        }
        
        FilterSettings.Clear();
        
        OverrideSourceIncrementalSettings = false;
    }

    public HashSet<ColumnId> SourceSystemColumns => _state.SystemColumns;
}
