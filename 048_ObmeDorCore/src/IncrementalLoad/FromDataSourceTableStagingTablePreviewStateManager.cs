/*
 * A staging-table preview state manager that gets its schema lookups and published table id from
 * values passed in at construction, without querying for them. The column check compares a table's
 * preloaded schema with this manager's warehouse schema by using the executor. The published table
 * id is returned exactly as given.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Collections;

namespace ObmeDor.Core.IncrementalLoad;

internal class FromDataSourceTableStagingTablePreviewStateManager : StagingTablePreviewStateManager
{
    private IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> allSchemas;
    private NamedTableId publishedTableId;
    private readonly IWarehouseCommandExecutor _executor;
    private readonly WarehouseTableSchema _warehouseTableSchema;

    public FromDataSourceTableStagingTablePreviewStateManager(
        IStagingTablePreviewSummaryComparer previewSummaryComparer,
        IWarehouseCommandExecutor executor,
        WarehouseTableSchema warehouseTableSchema,
        IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> allSchemas,
        NamedTableId publishedTableId)
        : base(previewSummaryComparer, executor, warehouseTableSchema)
    {
        this.allSchemas = allSchemas;
        this.publishedTableId = publishedTableId;
        // The executor and schema also go to the base class, and copies are kept here for the
        // column check.
        _executor = executor;
        _warehouseTableSchema = warehouseTableSchema;
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a table id that is missing from the
    /// map. A table mapped to an empty Maybe yields false, so it never counts as holding equivalent
    /// columns.
    /// </summary>
    protected override bool TableContainsColumnsEquivalentForData(
        ITableId tableId, CancellationToken cancellationToken) => 
            allSchemas[tableId].Select(s => 
                _executor.SchemaContainsColumnsEquivalentForData(s, _warehouseTableSchema.Columns)).Or(false);

    /// <summary>
    /// The repository and cancellation token are ignored, and the id supplied at construction is
    /// returned.
    /// </summary>
    protected override NamedTableId RetrievePublishedTableId(
        IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository, CancellationToken cancellationToken) => publishedTableId;
}
