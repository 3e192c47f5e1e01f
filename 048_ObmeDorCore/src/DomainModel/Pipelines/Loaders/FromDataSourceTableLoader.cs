/*
 * A from-table loader whose properties mostly read and write through to a shared state object. It
 * decides filtering and row-delete capabilities from the resolved data source and the primary
 * table. It tracks whether the stored source schema is stale by comparing the summary saved when
 * schemas were last set against a freshly computed one. SetSourceTableSchemas merges the primary
 * table's schema with those of the other tables, then stores the schema states and the new
 * summary.
 */
using System.Linq;
using System.Threading;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceTableLoader : FromDataSourceLoader, IFromDataSourceTableLoader
{
    private readonly IFromDataSourceTableLoaderState _state;
    private readonly IFromDataSourceTableStagingSchemaTransformer _stagingSchemaTransformer;

    public FromDataSourceTableLoader(IFromDataSourceTableLoaderState state, IDataSourceReferenceFactory dataSourceReferenceFactory,
        IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider, IFromDataSourceTableStagingSchemaTransformer stagingSchemaTransformer)
        : base(state, dataSourceReferenceFactory, derivedSourceLoadSettingsProvider)
    {
        _state = state;
        _stagingSchemaTransformer = stagingSchemaTransformer;
    }
    public ColumnSelection ColumnSelection => _state.ColumnSelection;

    public VirtualTableId PrimarySourceTable
    {
        get => _state.PrimarySourceTable;
        set => _state.PrimarySourceTable = value;
    }

    public bool CaptureSourceDeletes
    {
        get => _state.CaptureSourceDeletes;
        set => _state.CaptureSourceDeletes = value;
    }

    public AdditionalTablesSelection AdditionalSourceTables
    {
        get => _state.AdditionalSourceTables;
        set => _state.AdditionalSourceTables = value;
    }

    /// <summary>
    /// A new wrapper over the state's schema states is created on each access, so callers get no
    /// cached object between reads.
    /// </summary>
    public IDataSupplierSourceTableSchemas DataSupplierSourceTablesSchemas =>
        new DataSupplierReferenceSourceTableSchemas(_state.DataSupplierSourceTablesSchemas, DataSourceReferenceFactory);

    public bool IncludeTablesFromAdditionalDataSources
    {
        get => _state.IncludeTablesFromAdditionalDataSources;
        set => _state.IncludeTablesFromAdditionalDataSources = value;
    }

    /// <summary>
    /// With no primary table or an invalid data source reference, the loader reports itself
    /// filterable without consulting capabilities. Otherwise the source must be filterable and must
    /// not list the primary table as unfilterable; a filterable source that lists the table gives
    /// false.
    /// </summary>
    public override bool IsFilterable => PrimarySourceTable == null || !DataSource.IsValid ||
                                         FilterableCapability(DataSource.Resolve(), PrimarySourceTable);

    /// <summary>
    /// This uses the same defaulting as IsFilterable, but is driven by the source's
    /// IncrementalFiltersOnly flag together with the unfilterable-table list.
    /// </summary>
    public override bool IncrementalFiltersOnly => PrimarySourceTable == null || !DataSource.IsValid ||
                                                   FilterableCapabilityIncrementalOnly(DataSource.Resolve(),
                                                       PrimarySourceTable);

    public override bool SupportsRowDeletes => PrimarySourceTable == null || !DataSource.IsValid ||
                                               DataSource.Resolve().Capabilities.SupportsRowDeletes;

    /// <summary>
    /// A fresh summary is built on every read, resolving the data source and effective settings
    /// without cancellation. RefreshSettingSummary never returns null, so a stored summary that is
    /// still null reads as not fresh. A change of data source id, primary schema or table, or
    /// effective settings also reads as not fresh.
    /// </summary>
    public bool IsSourceSchemaFresh =>
        new FromDataSourceTableLoaderRefreshSchemaSettingSummaryComparer(
                new DataSourceSettingCollectionValueComparer())
            .SummariesEqual(_state.LastSourceSchemaSettingSummary,
                RefreshSettingSummary(DataSource.Resolve(), CancellationToken.None));

    public void SetSourceTableSchemas(IDataSupplierSourceTableSchemas schemas, CancellationToken cancellationToken)
    {
        var dataSource = DataSource.Resolve();
        // The summary is computed before anything is changed, so an exception here leaves both the
        // source schema and the state as they were.
        var refreshSettingSummary = RefreshSettingSummary(dataSource, cancellationToken);
        SetSourceSchema(GetMergedSchema(schemas, dataSource));
        _state.DataSupplierSourceTablesSchemas = schemas.State;
        // Storing the summary last ties it to the schemas just set, which makes
        // IsSourceSchemaFresh true until the source or its settings change.
        _state.LastSourceSchemaSettingSummary = refreshSettingSummary;
    }

    /// <summary>
    /// The primary table's own supplier is excluded from the other schemas, and those schemas are
    /// sorted so the merge order does not depend on input order. For example, suppliers (B, dbo,
    /// X), (A, sales, Y) and (A, dbo, Z) merge as A/dbo/Z, A/sales/Y, B/dbo/X, followed by the main
    /// schema.
    /// </summary>
    private ISourceSchema GetMergedSchema(IDataSupplierSourceTableSchemas schemas, IConfiguredDataSource dataSource)
    {
        var systemSchemas = schemas.Schemas
            .Where(s => !s.DataSupplier.Equals(new VirtualDataSupplier(dataSource, this.PrimarySourceTable)))
            .OrderBy(s => s.DataSupplier.DataSource.Id.Value)
            .ThenBy(s => s.DataSupplier.TableId.Schema)
            .ThenBy(s => s.DataSupplier.TableId.Table)
            .Select(s => s.SourceTableSchema)
            .ToList();
        var mainSchema = schemas.GetSchema(dataSource, this.PrimarySourceTable).SourceTableSchema;
        return new SourceSchemaMerger().MergeSchema(systemSchemas, mainSchema);
    }

    private FromDataSourceTableLoaderRefreshSchemaSettingSummary RefreshSettingSummary(IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        // The settings are the effective ones after this loader's overrides are applied, so a
        // change to an override alone makes the schema stale.
        var provider = new EffectiveOverridableDataSourceSettingsProvider();
        var effectiveDataSourceRefreshSettings =
            provider.GetOverrideSettingsForDataSource(dataSource, DataSourceSettingsOverrides, cancellationToken);

        // The id comes from the DataSource reference rather than the resolved source. Schema and
        // table are null when there is no primary table.
        var summary = new FromDataSourceTableLoaderRefreshSchemaSettingSummary(
            DataSource.Id.ToString(),
            new DataSourceSummarizedSettings(effectiveDataSourceRefreshSettings.Settings),
            PrimarySourceTable?.Schema,
            PrimarySourceTable?.Table);
        return summary;
    }

    /// <summary>
    /// This is null when there is no primary table or when no schema is stored for it.
    /// </summary>
    public ISourceSchema PrimarySourceTableSchema => PrimaryDataSupplierSourceTableSchema()?.SourceTableSchema;

    private DataSupplierSourceTableSchema PrimaryDataSupplierSourceTableSchema()
    {
        if (PrimarySourceTable == null)
        {
            return null;
        }

        var dataSource = DataSource.Resolve();
        IDataSupplierSourceTableSchemas dataSupplierSourceTableSchemas = DataSupplierSourceTablesSchemas;
        if (!dataSupplierSourceTableSchemas.HasSchema(dataSource, PrimarySourceTable))
        {
            return null;
        }

        return dataSupplierSourceTableSchemas.GetSchema(dataSource, PrimarySourceTable);
    }

    /// <summary>
    /// A table is filterable only if the source is filterable and does not list the table in
    /// UnfilterableTables.
    /// </summary>
    private static bool FilterableCapability(IConfiguredDataSource dataSource, VirtualTableId tableId)
    {
        var capabilities = dataSource.Capabilities;
        return capabilities.IsFilterable && !capabilities.UnfilterableTables.Contains(tableId);
    }

    private static bool FilterableCapabilityIncrementalOnly(IConfiguredDataSource dataSource, VirtualTableId tableId)
    {
        var capabilities = dataSource.Capabilities;
        return capabilities.IncrementalFiltersOnly && !capabilities.UnfilterableTables.Contains(tableId);
    }

    protected override IPipelineTableSchema GetStagingSchema(IPipelineTableSchema streamInitialSchema)
    {
        return _stagingSchemaTransformer.GetStagingSchema(streamInitialSchema, this);
    }
}
