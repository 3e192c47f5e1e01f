/*
 * Builds a select over a source table that returns the key and tracked columns plus one computed
 * column per composite key, and produces the warehouse column list that describes that result.
 * GenerateQuery is static and works from columns and keys that are already resolved.
 * GetFinalSchema resolves them from a pipeline and schema, using the injected composite-keys
 * provider. Both order columns the same way: keys first, then tracked columns whose Id has not yet
 * been seen, then composite keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

[InstancePerDependency]
public class ChangeTrackingSummaryView
{
    private readonly ICompositeKeysProvider compositeKeysProvider;

    public ChangeTrackingSummaryView(ICompositeKeysProvider compositeKeysProvider)
    {
        this.compositeKeysProvider = compositeKeysProvider;
    }

    public static IQuerySql GenerateQuery(
        ITableId sourceTable,
        ChangeTrackingColumns changeTrackingTable,
        IReadOnlyList<CompositeKey> compositeKeys)
    {
        QTable fromTable = new QTable(sourceTable);

        var keyColumns = changeTrackingTable.Keys;
        var trackedColumns = changeTrackingTable.Tracked;

        // DistinctBy keeps the first column for each Id, so a column that is both key and tracked
        // appears once, at its key position; keys [A] and tracked [A, B] give A, B.
        var columns = keyColumns
            .Concat(trackedColumns)
            .DistinctBy(c => c.Id)
            .Select(CreateRegularColumn);

        // Each composite key becomes an expression column aliased to its ColumnName and placed
        // after the regular columns.
        var hashedKeyColumns = compositeKeys
            .Select(k => CreateCompositeKeyColumn(k, fromTable));

        QSelect select = new QSelect(fromTable);
        select.AddColumns(columns.Concat<QColumnBase>(hashedKeyColumns));
        // Only rows whose Pelvazo_RevisionEnd is null are selected, so closed revisions are left
        // out of the summary.
        select.AddConstraint(new QNullConstraint(
            new QColumn("Pelvazo_RevisionEnd"),
            NullConstraintOperator.IsNull));
        
        return select;
    }

    public IReadOnlyList<WarehouseTableColumn> GetFinalSchema(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        var keyColumns = pipeline.WarehouseKeyColumns(pipelineSchema);
        var changeTrackingColumns = new ChangeTrackingColumns(keyColumns, ChangeTracking.GetTrackedColumns(pipelineSchema), ChangeTracking.GetCompensatingColumns(pipeline, pipelineSchema));
        var compositeKeys = compositeKeysProvider.GetCompositeKeys(pipeline, pipelineSchema, true);
        // Key columns get IsKey, are marked non-nullable and carry their key position;
        // composite-key columns take the fixed composite-key data type and default flags.
        return changeTrackingColumns.Keys
            .Concat(changeTrackingColumns.Tracked)
            .DistinctBy(c => c.Id)
            .Select(c => CreateTrackedWarehouseColumn(c, changeTrackingColumns.Keys)).ToList()
            .Concat(compositeKeys.Select(
                k => new WarehouseTableColumn(k.ColumnName, CompositeKeyHelper.CompositeKeyDataType.ToSqlDataType()))).ToList();
    }

    /// <summary>
    /// Create a regular <see cref="QColumn"/> for a given <see cref="IColumn"/>
    /// </summary>
    private static QColumn CreateRegularColumn(IColumn column)
    {
        // Only the database name is used, without table qualification.
        return new QColumn(column.Name.Database);
    }

    /// <summary>
    /// Create a <see cref="QColumn"/> for a given <see cref="CompositeKey"/>
    /// </summary>
    private static QExpressionColumn CreateCompositeKeyColumn(CompositeKey compositeKey, QTable sourceTable)
    {
        return new QExpressionColumn(CompositeKeyHelper.CreateColumnExpression(sourceTable, compositeKey), compositeKey.ColumnName)
        {
            DataType = CompositeKeyHelper.CompositeKeyDataType.ToSqlDataType(),
        };
    }

    /// <summary>
    /// Create an <see cref="WarehouseTableColumn"/> for a given <see cref="IColumn"/>
    /// </summary>
    private static WarehouseTableColumn CreateTrackedWarehouseColumn(IColumn column, IReadOnlyList<IColumn> keys)
    {
        // IndexOf returns -1 for non-key columns, which stay plain; with keys [Id, Region], Region
        // gets KeyOrdinal 1.
        var ordinal = keys.IndexOf(c => c.Id == column.Id);
        return ordinal == -1 ? new WarehouseTableColumn(column.Name.Database, column.DataType.ToSqlDataType()) : new WarehouseTableColumn(column.Name.Database, column.DataType.ToSqlDataType()) {IsKey = true, IsNullable = false, KeyOrdinal = ordinal};
    }
}
