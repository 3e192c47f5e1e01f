/*
 * Builds select queries over a view that copy each schema column unchanged, except warehouse
 * modified-time columns, whose values are replaced by an expression built from a given timestamp.
 * Both public builders share the column mapping in CreateQColumnForMaterializeWithNewTimestamps
 * and differ only in the replacement expression they pass to it. The timestamp is embedded as a
 * UTC datetime literal.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using static ObmeDor.Core.IncrementalLoad.WarehouseIncrementalLoadSchema;

namespace ObmeDor.Core.DomainModel
{
    [SingleInstance(As = new[] { typeof(INewTimestampsQueryBuilder) })]
    public class NewTimestampsQueryBuilder : INewTimestampsQueryBuilder
    {
        public QSelect BuildQueryForViewWithNewTimestamps(ITableId fromView, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp)
        {
            var publishTimestamp = new QLiteral(new SqlDateTimeDataType(), timestamp.ToDateTimeUtc());
            var innerSelectTable = new QTable(fromView);
            var query = new QSelect(innerSelectTable);
            var newColumns = tableSchema.Columns.Select(c => CreateQColumnForMaterializeWithNewTimestamps(
                c,
                column =>
                {
                    var columnExpression = new QColumn(column.Name)
                    {
                        Table = innerSelectTable
                    };
                    // CASE WHEN col < publish THEN col ELSE publish END caps the modified time at
                    // the publish timestamp. With publish at 10:00, a 09:00 value stays 09:00 and
                    // an 11:00 value becomes 10:00. A NULL value fails the comparison, so it also
                    // becomes the publish timestamp.
                    var caseStatement = new QCaseWhenThenStatement(new QTwoExpressionConstraint(columnExpression, ConstraintOperator.LowerThan, publishTimestamp), columnExpression);
                    return new QCase(new[] { caseStatement }, publishTimestamp);
                },
                innerSelectTable)
            );
            query.AddColumns(newColumns);
            return query;
        }

        public QSelect BuildQueryForMaterializeWithNewTimestamps(ITableId fromView, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp)
        {
            var newTimestampExpression = new QLiteral(new SqlDateTimeDataType(), timestamp.ToDateTimeUtc());
            var innerSelectTable = new QTable(fromView);
            var query = new QSelect(innerSelectTable);
            // Every modified-time column gets the same literal, which overwrites the original
            // value instead of capping it.
            query.AddColumns(tableSchema.Columns.Select(c => CreateQColumnForMaterializeWithNewTimestamps(c, _ => newTimestampExpression, innerSelectTable)));
            return query;
        }

        private static QColumnBase CreateQColumnForMaterializeWithNewTimestamps(WarehouseTableColumn column, System.Func<WarehouseTableColumn, IExpression> newTimestampExpression, QTable table)
        {
            // Ordinary columns are read by name from the view with the schema's data type.
            // Modified-time columns become expression columns aliased to the original name, so the
            // output keeps the schema's column names and order. The callback receives the column
            // so the capping variant can refer to it.
            if (!column.IsWarehouseModifiedTimeColumn())
            {
                var qColumn = new QColumn(column.Name)
                {
                    DataType = column.DataType,
                    Table = table
                };

                return qColumn;
            }

            var expressionColumn = new QExpressionColumn(newTimestampExpression(column), column.Name)
            {
                DataType = column.DataType
            };
            return expressionColumn;
        }
    }
}
