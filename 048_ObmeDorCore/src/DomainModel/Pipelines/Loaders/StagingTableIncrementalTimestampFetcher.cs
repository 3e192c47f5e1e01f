using System;
using System.Linq;
using System.Threading;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// The latest value of the incremental load's timestamp column in the staging table (its staging column of that
    /// name), read with MAX and kept as the timestamp value's text, as the changed-rows filter compares it. Null when
    /// the staging table has no such column or no value, which SourceLoadPlanResolver takes as "no timestamps
    /// recorded". Written from its caller (no file held it), as TimestampRetriever reads the warehouse timestamps.
    /// </summary>
    public class StagingTableIncrementalTimestampFetcher : IStagingTableIncrementalTimestampFetcher
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly ITimestampValueConverter _timestampValueConverter;

        public StagingTableIncrementalTimestampFetcher(IWarehouseOperationContext warehouseOperationContext, ITimestampValueConverter timestampValueConverter)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _timestampValueConverter = timestampValueConverter;
        }

        public IncrementalTimestamp GetLatestTimestampFromTable(IncrementalLoadTimestampColumnSettings incrementalLoadTimestampColumnSettings,
            ISourceTableMaterializationDefinition sourceTableMaterializationDefinition, CancellationToken cancellationToken)
        {
            var column = sourceTableMaterializationDefinition.Schemas.StagingSchema.GetColumnByName(new DatabaseName(incrementalLoadTimestampColumnSettings.ColumnName));
            if (column == null)
            {
                return null;
            }

            var table = new QTable(sourceTableMaterializationDefinition.StagingTableId);
            var select = new QSelect(table);
            select.AddColumn(new QExpressionColumn(new QAggregateExpression(new QColumn(column.Name.Database) { Table = table }, AggregationFunction.Max), "Max"));

            var result = _warehouseOperationContext.CommandExecutor.ExecuteTableQuery(select, cancellationToken);
            var ordinal = result.Schema.Ordinal("Max");
            var value = result.Rows.Select(row => row[ordinal]).FirstOrDefault();
            return value == null || value is DBNull
                ? null
                : new IncrementalTimestamp(_timestampValueConverter.ConvertTimestampValueToString(column.DataType, value));
        }
    }
}
