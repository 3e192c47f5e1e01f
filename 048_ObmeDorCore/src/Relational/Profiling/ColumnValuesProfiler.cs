/*
 * Profiles a column by building a grouped query that counts how often each distinct value occurs.
 * The query keeps only non-null values, and for string columns also non-empty ones. It returns at
 * most the 20 most frequent values. The query runs inside the cancellation context manager, scoped
 * to the executor's warehouse. The result rows become a value-to-count dictionary. The aliases
 * "Value" and "Count" link the query built here to the extraction step.
 */
using System;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.Relational.Profiling
{
    /// <summary>
    /// Registered as a single shared instance, exposed as IColumnValuesProfiler.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IColumnValuesProfiler)})]
    public class ColumnValuesProfiler : IColumnValuesProfiler
    {
        private readonly IQueryCancellationContextManager queryCancellationContextManager;

        // Caps the profile size: with ORDER BY Count DESC, only the 20 most frequent values come
        // back.
        private const int ValueSampleCount = 20;
        // Used both as the aggregate's alias and as the name read back from the result schema, so
        // the two must match.
        private const string CountColumnName = "Count";
        private const string ValueColumnName = "Value";

        public ColumnValuesProfiler(IQueryCancellationContextManager queryCancellationContextManager)
        {
            this.queryCancellationContextManager = queryCancellationContextManager;
        }

        public ColumnValuesProfile ProfileColumnValues(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor,
            CancellationToken cancellationToken)
        {
            // Builds the query first, then executes it and converts the returned table into the
            // profile.
            var profilingQuery = CreateProfileValuesQuery(tableId, column);
            return ExtractResults(ExecuteTableQuery(profilingQuery, commandExecutor, cancellationToken));
        }

        private static IQuerySql CreateProfileValuesQuery(ITableId tableId, IColumn column)
        {
            var table = new QTable(tableId);

            var sourceQuery = new QSelect(table);

            // The column is aliased "Value" and also used as the GROUP BY key, so each returned
            // row holds one distinct value.
            var qColumn = new QColumn(column.Name.Database)
                {Alias = ValueColumnName, Table = table};
            sourceQuery.AddColumn(qColumn);
            // Counts an expression that ColumnProfileQueryHelper builds from the column, rather
            // than the raw column.
            var countColumn = new QExpressionColumn(new QAggregateExpression(
                    ColumnProfileQueryHelper.CreateEmptyAsNullColumnExpression(column, table), AggregationFunction.Count), CountColumnName);
            sourceQuery.AddColumn(countColumn);

            sourceQuery.AddGroupBy(qColumn);
            // Orders by the "Count" alias by name, so this must match the alias given to the
            // aggregate above.
            sourceQuery.AddOrderBy(new QOrderBy(new QColumn(CountColumnName), ColumnSortOrder.Descending));
            sourceQuery.Top = ValueSampleCount;

            // Filters out null values, and for string columns also empty strings, so neither
            // appears in the sample.
            sourceQuery.AddConstraint(CreateHavingValueConstraint(column));

            return sourceQuery;
        }

        private static IConstraint CreateHavingValueConstraint(IColumn column)
        {
            var qColumn = new QColumn(column.Name.Database);
            // Only string columns get the extra not-equal-to-empty-string test, combined with IS
            // NOT NULL using AND.
            if (column.DataType is StringDataType)
            {
                var notNullConstraint = new QNullConstraint(qColumn, NullConstraintOperator.IsNotNull);
                var notEmptyConstraint = new QTwoExpressionConstraint(qColumn, ConstraintOperator.NotEqualTo, QLiteral.EmptyString);
                return new QCompositeConstraint(new IConstraint[] {notNullConstraint, notEmptyConstraint}, CompositeConstraintOperator.And);
            }

            return new QNullConstraint(qColumn, NullConstraintOperator.IsNotNull);
        }

        private IDataTable ExecuteTableQuery(IQuerySql profilingQuery, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
        {
            // The executor gets the token supplied by the context manager, not the caller's token
            // directly.
            return queryCancellationContextManager.RunInCancellationContext(
                ct => commandExecutor.ExecuteTableQuery(profilingQuery, ct), commandExecutor.WarehouseIdentifier, cancellationToken);
        }

        private static ColumnValuesProfile ExtractResults(IDataTable valuesResults)
        {
            var valueOrdinal = valuesResults.Schema.Ordinal(ValueColumnName);
            var countOrdinal = valuesResults.Schema.Ordinal(CountColumnName);
            // Casting to long unboxes the count, so the executor must return it as a long. An
            // empty result yields an empty dictionary. A repeated value would make ToDictionary
            // throw.
            var valueDictionary = valuesResults.Rows.ToDictionary(row => row[valueOrdinal], row => (long) row[countOrdinal]);
            return new ColumnValuesProfile(valueDictionary);
        }
    }
}
