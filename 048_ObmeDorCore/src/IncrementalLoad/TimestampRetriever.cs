/*
 * Reads the earliest and latest incremental-load timestamps from a warehouse table. The timestamp
 * type chooses the column. A query selecting the MIN and MAX of that column is built and run
 * through the operation context's command executor. The result comes back together with a flag
 * telling whether the query could run at all.
 */
using System;
using System.Linq;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.MaybeLinq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Primitives;

namespace ObmeDor.Core.IncrementalLoad
{
    public class TimestampRetriever : ITimestampRetriever
    {
        private readonly IWarehouseOperationContext _executor;

        public TimestampRetriever(IWarehouseOperationContext executor)
        {
            _executor = executor;
        }

        /// <summary>
        /// The Maybe holds the (min, max) pair. The bool is false only when the query failed with a
        /// SqlException.
        /// </summary>
        public (Maybe<(WarehouseTimeStamp, WarehouseTimeStamp)>, bool) GetTimestampsFromTable(ITableId tableId, IncrementalLoadTimestampType incrementalLoadTimestampType, CancellationToken cancellationToken)
        {
            string columnName = IncrementalLoadColumnName(incrementalLoadTimestampType);
            return GetTimestamps(tableId, columnName, cancellationToken);
        }

        private static string IncrementalLoadColumnName(IncrementalLoadTimestampType incrementalLoadTimestampType)
        {
            // Add-only loads track creation time, so new rows are found by Pelvazo_CreatedTime;
            // every other type uses Pelvazo_Timestamp, which also moves on update.
            return incrementalLoadTimestampType == IncrementalLoadTimestampType.AddOnly ? "Pelvazo_CreatedTime" : "Pelvazo_Timestamp";
        }

        private (Maybe<(WarehouseTimeStamp min, WarehouseTimeStamp max)> timestamps, bool preconditionsMet) GetTimestamps(ITableId tableId, string columnName, CancellationToken cancellationToken)
        {
            // The query built below is equivalent to SELECT MIN(column) AS Min, MAX(column) AS Max
            // FROM the table. The aliases must match the names looked up after execution.
            var from = new QTable(tableId);
            
            var q = new QSelect(from);
            
            var minExpression = new QExpressionColumn(new QAggregateExpression(new QColumn(columnName)
                {
                    Table = @from
                },
                AggregationFunction.Min),"Min");
            q.AddColumn(minExpression);

            var maxExpression = new QExpressionColumn(new QAggregateExpression(new QColumn(columnName)
                {
                    Table = @from
                },
                AggregationFunction.Max),"Max");
            q.AddColumn(maxExpression);

            try
            {
                var dataTable = _executor.CommandExecutor.ExecuteTableQuery(q, cancellationToken);
                // Columns are found by their alias rather than by position, so the order in which
                // they were added does not matter.
                var minColumnOrdinal = dataTable.Schema.Ordinal("Min");
                var maxColumnOrdinal = dataTable.Schema.Ordinal("Max");

                // Only the first row is used, and both values must be non-null to produce a pair.
                // On an empty table MIN and MAX are NULL, so the result is (None, true); with rows
                // present it is (Some(min, max), true).
                return (dataTable.Rows.FirstOrNone()
                    .SelectMany(r =>
                        (((DateTime?)r[minColumnOrdinal]).Maybe(), ((DateTime?)r[maxColumnOrdinal]).Maybe()).WhenAll((min, max) => 
                            (min: WarehouseTimeStamp.FromDbDateTime(min), max: WarehouseTimeStamp.FromDbDateTime(max)))), true);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                // IncrementalLoad table exists but our minimum fields don't
                return (Maybe.None<(WarehouseTimeStamp min, WarehouseTimeStamp max)>(), false);
            }
        }
    }
}
