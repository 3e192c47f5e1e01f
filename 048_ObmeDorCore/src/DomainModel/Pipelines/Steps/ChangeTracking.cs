/*
 * Builds the warehouse table layouts and SQL select queries used to track changes to a pipeline's
 * rows. Tracked columns are the schema columns other than the warehouse created and modified time
 * columns, and compensating columns are the measures whose analytics sum them. The table schema
 * and the source query both merge keys, tracked and compensating columns in that order and keep
 * the first column for each Id. The tracking table adds a revision id key column plus revision
 * start and end dates, while incremental queries add timestamp columns instead.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public static class ChangeTracking
{
    public const string RevisionIdColumnName = "Pelvazo_RevisionId";
    
    public const string RevisionStartColumnName = "Pelvazo_RevisionStart";

    public const string RevisionEndColumnName = "Pelvazo_RevisionEnd";

    private const string TimestampColumnName = "Pelvazo_Timestamp";

    private const string LookupTimestampColumnName = "Pelvazo_LookupTimestamp";
    
    public static readonly SqlDataType RevisionIdDataType = new SqlIntegerDataType();

    public static readonly SqlDataType RevisionDateDataType = new SqlDateTimeDataType();
    
    public static IReadOnlyList<IColumn> GetTrackedColumns(Results.IPipelineTableSchema pipelineSchema)
    {
        return pipelineSchema.Columns.Where(
            c => !WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(c) &&
                 !WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(c)).ToArray();
    }

    public static IReadOnlyList<IColumn> GetCompensatingColumns(IPipeline pipeline, Results.IPipelineTableSchema pipelineSchema)
    {
        var analyticsPipeline = new ColumnWithAnalyticsBuilder().Build(pipeline, pipelineSchema);
        // Only measures with analytics enabled and Sum aggregation qualify; a column whose
        // MeasureAnalytics is null fails the pattern and is dropped.
        return analyticsPipeline.Where(c => c.MeasureAnalytics is { Enabled: true, AggregationType: MeasureAggregationType.Sum }).ToArray();
    }

    public static WarehouseTableSchema GenerateTrackingTableSchema(IPipeline pipeline, ChangeTrackingColumns columns, ModelProcessOptions processOptions)
    {
        var warehouseColumns = TrackedSourceColumns(pipeline, columns).ToArray();
        // The last flag is the inverse of whether the options enable columnar store tables.
        return new(
            [
                ..warehouseColumns,
                RevisionIdColumn(warehouseColumns),
                RevisionStartColumn,
                RevisionEndColumn
            ],
            Array.Empty<WarehouseTableUniqueConstraint>(), true,
            !processOptions.ColumnarStoreTablesEnabled());
    }

    /// <summary>
    /// The returned schema holds only the source columns, without revision columns, and the query
    /// is built with incremental off, so it selects no timestamp columns.
    /// </summary>
    public static (QSelect Select, WarehouseTableSchema TableSchema) GenerateSourceQuery(IPipeline pipeline, ITableId sourceTable, ChangeTrackingColumns columns, ModelProcessOptions processOptions)
    {
        return (
            GenerateSourceQuery(columns, new QTable(sourceTable), false),
            new WarehouseTableSchema(
                TrackedSourceColumns(pipeline, columns).ToArray(),
                Array.Empty<WarehouseTableUniqueConstraint>(), true,
                !processOptions.ColumnarStoreTablesEnabled()));
    }

    public static QSelect GenerateSourceQueryForIncremental(ISelectSource selectSource, ChangeTrackingColumns columns)
    {
        return GenerateSourceQuery(columns, selectSource, true);   
    }
    
    private static IEnumerable<WarehouseTableColumn> TrackedSourceColumns(IPipeline pipeline, ChangeTrackingColumns columns)
    {
        return columns.Keys.Concat(columns.Tracked).Concat(columns.Compensating).DistinctBy(c => c.Id).Select((c) => CreateWarehouseColumn(pipeline, c));
    }

    /// <summary>
    /// Places the revision id right after the source keys: with key ordinals 0 and 1 it gets 2. Max
    /// skips the null ordinals of non-key columns, and if no column is a key the result stays null.
    /// </summary>
    private static WarehouseTableColumn RevisionIdColumn(IEnumerable<WarehouseTableColumn> sourceColumns) => new(
        RevisionIdColumnName,
        RevisionIdDataType,
        true, false,
        sourceColumns.Max(k => k.KeyOrdinal) + 1, null);

    /// <summary>
    /// Expression-bodied, so each access creates a new column object.
    /// </summary>
    private static WarehouseTableColumn RevisionStartColumn => new(
        RevisionStartColumnName,
        RevisionDateDataType);
    
    private static WarehouseTableColumn RevisionEndColumn => new(
        RevisionEndColumnName,
        RevisionDateDataType);
    
    private static QSelect GenerateSourceQuery(ChangeTrackingColumns columns, ISelectSource selectSource, bool incrementalQuery)
    {
        var query = new QSelect(selectSource);

        // Uses the same merge and Id de-duplication as TrackedSourceColumns, so the selected
        // columns match the schema columns built for the same set.
        var selectColumns = columns.Keys.Concat(columns.Tracked).Concat(columns.Compensating).DistinctBy(c => c.Id)
            .Select(c => CreateColumn(c, selectSource)).ToArray();
        
        query.AddColumns(selectColumns);
        
        if (incrementalQuery)
        {
            query.AddColumn(new QColumn(TimestampColumnName)
            {
                Table = selectSource
            });
        }
        
        // The lookup timestamp is copied only from an IQuerySql source that exposes it, and only
        // when the query does not already select a column by that name, so it is never added
        // twice.
        if (incrementalQuery && selectSource is IQuerySql query1)
        {
            var hasLookupTimestamp = query.Columns.Any(c => c.ColumnName == LookupTimestampColumnName);

            if (!hasLookupTimestamp)
            {
                query1.Columns.FirstOrNone(c => c.ColumnName == LookupTimestampColumnName)
                    .Do(c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
            }
        }
        
        return query;
    }

    private static QColumn CreateColumn(IColumn inputColumn, ISelectSource table)
    {
        return new QColumn(inputColumn.Name.Database)
        {
            DataType = inputColumn.DataType.ToSqlDataType(),
            Table = table
        };
    }
    
    private static WarehouseTableColumn CreateWarehouseColumn(IPipeline pipeline, IColumn column)
    {
        // Key columns are flagged by both booleans and get their position in pipeline.Keys as
        // ordinal; the revision id ordinal is derived from these.
        var isKey = pipeline.IsKey(column.Id);
            
        return new WarehouseTableColumn(
            column.Name.Database,
            column.DataType.ToSqlDataType(),
            isKey,
            isKey,
            isKey ? pipeline.Keys.IndexOf(column.Id) : null, null);
    }
}
