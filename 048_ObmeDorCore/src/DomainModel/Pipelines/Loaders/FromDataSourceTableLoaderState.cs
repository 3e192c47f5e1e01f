/*
 * Holds the mutable state of a from-table loader. The first constructor starts a new loader with
 * defaults: empty schema states, additional data sources included, source deletes not captured,
 * and no last schema summary. The second constructor restores every value, forwarding the shared
 * ones to the base state. SelectedColumns is derived on each read from the source table schema and
 * the column selection.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Source;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[NoAutomaticRegistration]
public class FromDataSourceTableLoaderState : FromDataSourceLoaderState, IFromDataSourceTableLoaderState
{
    /// <summary>
    /// The initializer applies only in the first constructor. The second replaces it with the
    /// passed selection, which a get-only auto property allows inside a constructor.
    /// </summary>
    public ColumnSelection ColumnSelection { get; } = new(null);

    /// <summary>
    /// LastSourceSchemaSettingSummary stays null here, so the loader reports the source schema as
    /// not fresh until SetSourceTableSchemas is called.
    /// </summary>
    public FromDataSourceTableLoaderState(
        IDataSourceReferenceState dataSource,
        VirtualTableId primarySourceTable,
        AdditionalTablesSelection additionalTablesSelection,
        SourceLoadType sourceLoadType) : base(dataSource, sourceLoadType)
    {
        PrimarySourceTable = primarySourceTable;
        AdditionalSourceTables = additionalTablesSelection;
        DataSupplierSourceTablesSchemas = new DataSupplierReferenceSourceTableSchemaStates();
        IncludeTablesFromAdditionalDataSources = true;
        CaptureSourceDeletes = false;
    }

    /// <summary>
    /// Every field is taken as given; none is defaulted, so a restored state matches what was
    /// passed in.
    /// </summary>
    public FromDataSourceTableLoaderState(
        IDataSourceReferenceState dataSource,
        IDataSourceSettingOverrides serializableDataSourceSettings,
        VirtualTableId primarySourceTable,
        AdditionalTablesSelection additionalSourceTables,
        ISourceSchema sourceSchema,
        FromSourceLoaderOverrideSettings overrideSettings,
        ColumnSelection columnSelection,
        IStepDataInfo dataInfo,
        LoaderFilterSettings filterSettings,
        LoaderGlobalDateFilterSettings globalDateFilterSettings,
        bool overrideSourceIncrementalSettings,
        ConfiguredSourceIncrementalSettings configuredSourceIncrementalSettings,
        BulkIncrementalPartitionConfiguration bulkIncrementalPartitionConfiguration,
        AutoLoadSettings autoLoadSettings,
        bool overrideWarehouseIncrementalSettings,
        ConfiguredWarehouseAndCubeIncrementalSettings configuredWarehouseIncrementalSettings,
        bool overrideDataSourceSettings,
        FromDataSourceTableLoaderRefreshSchemaSettingSummary lastSourceSchemaSettingSummary,
        ILocalColumnReference primaryKeyColumn,
        IEnumerable<ILocalColumnReference> additionalKeys,
        bool includeTablesFromAdditionalDataSources,
        IDataSupplierSourceTableSchemaStates dataSupplierSourceTableSchemas,
        SourceLoadType sourceLoadType,
        bool captureSourceDeletes,
        PartitionConfiguration partitionConfiguration) : base(dataSource, serializableDataSourceSettings,
        overrideSettings, dataInfo, sourceSchema, filterSettings, globalDateFilterSettings,
        overrideSourceIncrementalSettings, sourceLoadType, configuredSourceIncrementalSettings,
        bulkIncrementalPartitionConfiguration, autoLoadSettings, partitionConfiguration,
        overrideWarehouseIncrementalSettings, configuredWarehouseIncrementalSettings,
        overrideDataSourceSettings, primaryKeyColumn, additionalKeys)
    {
        PrimarySourceTable = primarySourceTable;
        DataSupplierSourceTablesSchemas = dataSupplierSourceTableSchemas;
        CaptureSourceDeletes = captureSourceDeletes;
        IncludeTablesFromAdditionalDataSources = includeTablesFromAdditionalDataSources;
        AdditionalSourceTables = additionalSourceTables;
        ColumnSelection = columnSelection;
        LastSourceSchemaSettingSummary = lastSourceSchemaSettingSummary;
    }

    public VirtualTableId PrimarySourceTable { get; set; }
    public bool CaptureSourceDeletes { get; set; }
    public AdditionalTablesSelection AdditionalSourceTables { get; set; }
    public IDataSupplierSourceTableSchemaStates DataSupplierSourceTablesSchemas { get; set; }

    /// <summary>
    /// A column is kept when its generated column id is in ColumnSelection. Schema order is
    /// preserved, and a new list is built on every access.
    /// </summary>
    public override IReadOnlyList<SourceSchemaColumn> SelectedColumns
        => SourceTableSchema.Columns.Where(c =>
            ColumnSelection.ContainsColumn(FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(c)))
            .ToList();

    public FromDataSourceTableLoaderRefreshSchemaSettingSummary LastSourceSchemaSettingSummary { get; set; }
    public bool IncludeTablesFromAdditionalDataSources { get; set; }
}
