using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Stores, for each Pipeline, the destination warehouse table it publishes to. The rows live in the
/// <c>PipelinePublishedWarehouseTables</c> table and are read and written through a state repository
/// over the warehouse connection. This class owns the conversion between a <see cref="NamedTableId"/>
/// and its (Schema, Table) name columns.
/// </summary>
internal class PipelinePublishedWarehouseTablesRepository : IPipelinePublishedWarehouseTablesRepository
{
    public PipelinePublishedWarehouseTablesRepository(IWarehouseCommandExecutor executor)
    {
        _executor = executor;

        _stateRepository = new StateRepository<Guid, NamedTable>(PipelinePublishedWarehouseTablesRepositorySchema.TableId,
            PipelinePublishedWarehouseTablesRepositorySchema.TableSchema, new PublishedWarehouseTableRepositoryActions(), _executor);
    }

    /// <summary>
    /// Retrieves the published warehouse <see cref="NamedTableId"/> stored for the given <see cref="IPipeline"/>,
    /// or <c>null</c> if none has been recorded yet.
    /// </summary>
    public NamedTableId? RetrievePublishedWarehouseTableId(Guid pipelineId, CancellationToken cancellationToken)
    {
        return _stateRepository.Get(pipelineId, cancellationToken)?.TableId;
    }

    /// <summary>
    /// Records the published warehouse table for the given <see cref="IPipeline"/>,
    /// overwriting any previously stored value.
    /// </summary>
    public void SetPublishedWarehouseTableId(Guid pipelineId, ITableId? tableId)
    {
        // Resolving first means the stored schema and table names, and the match in
        // ClearStateForTable, use the resolver's form of the name rather than the caller's
        // spelling. A null tableId stays null and is stored as NoTable.
        var resolved = tableId.Safe(SchemaInfo.Resolve);

        // Runs before Set so any other pipeline's row naming this table loses it first; reversing
        // the order would blank the row just written for this pipeline too.
        ClearStateForTable(resolved);
        _stateRepository.Set(pipelineId, new NamedTable(resolved));
    }

    public IDictionary<Guid, IReadOnlyList<NamedTableId>> RetrieveAllTableIds(CancellationToken cancellationToken)
    {
        // A pipeline whose row holds NoTable still appears here as a key, mapped to an empty list.
        return _stateRepository.GetAll(cancellationToken)
            .ToDictionary(v => v.Key, v => (IReadOnlyList<NamedTableId>)v.Value.TableId.ToEnumerableOrEmpty());
    }

    public void ClearWarehouseTableId(Guid pipelineId)
    {
        _stateRepository.Remove(pipelineId);
    }

    /// <summary>
    /// Clears the stored warehouse table from every Pipeline that currently points at the given
    /// <see cref="NamedTableId"/>, so the table is recorded against one Pipeline only.
    /// </summary>
    private void ClearStateForTable(NamedTableId? resolved)
    {
        if (resolved is null) return;

        // The update nulls both name columns on every row whose schema and table both equal the
        // resolved name. The row is kept, so it reads back as NoTable, not as absent.
        var statement = QUpdate.Create(PipelinePublishedWarehouseTablesRepositorySchema.TableId,
            [
                (new QColumn(WarehouseSchemaNameColumn), new QLiteral(PropertyValueDataType, null)),
                (new QColumn(WarehouseTableNameColumn), new QLiteral(PropertyValueDataType, null))
            ],
            [new QTwoExpressionConstraint(new QColumn(WarehouseSchemaNameColumn),
                ConstraintOperator.Equals, new QLiteral(PropertyValueDataType, resolved.Schema)),
                new QTwoExpressionConstraint(new QColumn(WarehouseTableNameColumn),
                    ConstraintOperator.Equals, new QLiteral(PropertyValueDataType, resolved.Table))]);

        _executor.ExecuteNonQuery([statement], CancellationToken.None);
    }

    private INamedTableIdResolver SchemaInfo => _executor.SchemaInfo;

    private class PublishedWarehouseTableRepositoryActions : IStateRepositoryActions<Guid, NamedTable>
    {
        public IConstraint GenerateKeyConstraint(Guid key)
        {
            return new QTwoExpressionConstraint(new QColumn(PipelineIdColumn), ConstraintOperator.Equals,
                new QLiteral(PipelineIdDataType, key.ToString()));
        }

        public Guid GetKeyFromRow(IDataRow row, IDataTableSchema schema)
        {
            // The key column is written as key.ToString(), so it parses back to the same Guid. A
            // null key column would fail here rather than be skipped.
            return Guid.Parse((string) row[schema.Ordinal(PipelineIdColumn)]!);
        }

        public NamedTable GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            var schemaName = (string?) row[schema.Ordinal(WarehouseSchemaNameColumn)];
            var tableName = (string?) row[schema.Ordinal(WarehouseTableNameColumn)];

            // A row persisted with no destination table reads back as NoTable.
            if (schemaName is null || tableName is null) return NamedTable.NoTable;

            return NamedTable.FromTable(schemaName, tableName);
        }

        public QInsert GenerateInsert(PelvazoTableId tableId, Guid key, NamedTable value)
        {
            var insert = new QInsert(tableId);

            insert.AddColumnValuePair(new QColumn(PipelineIdColumn), new QLiteral(PipelineIdDataType, key.ToString()));
            // Null Schema or Table from NoTable is written as a null literal, which
            // GetValueFromRow turns back into NoTable.
            insert.AddColumnValuePair(new QColumn(WarehouseSchemaNameColumn),
                new QLiteral(PropertyValueDataType, value.TableId?.Schema));
            insert.AddColumnValuePair(new QColumn(WarehouseTableNameColumn),
                new QLiteral(PropertyValueDataType, value.TableId?.Table));
            return insert;
        }
    }

    private record NamedTable(NamedTableId? TableId)
    {
        public static NamedTable FromTable(string schema, string table)
        {
            return new NamedTable(new NamedTableId(schema, table));
        }

        /// <summary>
        /// Each access builds a new instance; record equality still makes two NoTable values
        /// compare equal.
        /// </summary>
        public static NamedTable NoTable => new((NamedTableId?) null);
    }

    private readonly StateRepository<Guid, NamedTable> _stateRepository;
    private readonly IWarehouseCommandExecutor _executor;

    private const string PipelineIdColumn = "PipelineId";
    public const string WarehouseSchemaNameColumn = "WarehouseSchemaName";
    public const string WarehouseTableNameColumn = "WarehouseTableName";
    private static SqlDataType PipelineIdDataType => PipelinePublishedWarehouseTablesRepositorySchema.PipelineIdDataType;

    private static SqlDataType PropertyValueDataType => PipelinePublishedWarehouseTablesRepositorySchema.PropertyValueDataType;
}
