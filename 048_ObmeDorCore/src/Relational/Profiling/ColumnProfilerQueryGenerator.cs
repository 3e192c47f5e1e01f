/*
 * Builds the SQL queries used to profile one column of a table. The counts query returns, in one
 * row, the total row count, distinct count, non-null count, non-null-and-non-empty count and, for
 * integer columns only, the maximum value. The values query returns up to 20 of the most frequent
 * values with their counts. For string columns, empty strings are turned into NULL or filtered
 * out, so they are counted like missing values.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.Relational.Profiling;

[SingleInstance(As = new[] { typeof(IColumnProfilerQueryGenerator) })]
public class ColumnProfilerQueryGenerator : IColumnProfilerQueryGenerator
{
    // Caps the values query at the 20 most frequent values.
    private const int ValueSampleCount = 20;

    // The column names passed in become the aliases of the result columns. For example, string
    // values 'a', 'a', '', 'b', NULL give a row count of 5, non-null count 4, non-null-or-empty
    // count 3 and distinct count 2, because SQL COUNT and COUNT DISTINCT skip NULLs and the empty
    // string is mapped to NULL first.
    public IQuerySql CreateQueryForCounts(
        ITableId tableId,
        IColumn column,
        string countColumnName,
        string distinctCountColumnName,
        string notNullCountColumnName,
        string notNullOrEmptyCountColumnName,
        string maxValueColumnName)
    {
        var rowsCountColumn = CreateRowsCountColumn(countColumnName);
        var distinctCountColumn = CreateDistinctCountColumn(column, distinctCountColumnName);
        var notNullCountColumn = CreateNotNullCountColumn(column, notNullCountColumnName);
        var notNullOrEmptyCountColumn = CreateNotNullOrEmptyCountColumn(column, notNullOrEmptyCountColumnName);

        var selectFrom = new QTable(tableId);
        var select = new QSelect(selectFrom);
        select.AddColumn(rowsCountColumn);
        select.AddColumn(distinctCountColumn);
        select.AddColumn(notNullCountColumn);
        select.AddColumn(notNullOrEmptyCountColumn);
        // The maximum is added only for integer columns, so callers must not expect the
        // maxValueColumnName column otherwise.
        if (column.DataType is IntegerDataType)
        {
            select.AddColumn(CreateMaxValueExpression(column, maxValueColumnName));
        }

        return select;
    }

    // Groups rows by the column value, counts each group and keeps the highest counts.
    public IQuerySql CreateQueryForValues(ITableId tableId, IColumn column, string countColumnName, string valueColumnName)
    {
        var valueColumn = new QColumn(column.Name.Database)
        {
            Alias = valueColumnName
        };
        // For string columns this counts the CASE expression, which matches counting the value
        // itself here because the filter added below already removes NULL and empty values.
        var countColumn = new QExpressionColumn(new QAggregateExpression(CreateEmptyAsNullColumnExpression(column), AggregationFunction.Count), countColumnName);

        var selectFrom = new QTable(tableId);
        var select = new QSelect(selectFrom);
        select.AddColumn(valueColumn);
        select.AddColumn(countColumn);
        select.AddGroupBy(valueColumn);
        // Ordering refers to the count alias so the most frequent values come first before Top
        // keeps 20 of them.
        select.AddOrderBy(new QOrderBy(new QColumn(countColumnName), ColumnSortOrder.Descending));

        select.Top = ValueSampleCount;

        // Without this filter, NULL, and for strings the empty string, could take one of the 20
        // sample slots.
        select.AddConstraint(CreateHavingValueConstraint(column));

        return select;
    }

    // For non-string columns the filter only requires a non-null value; for string columns it also
    // requires the value to differ from the empty string, combined with AND.
    private static IConstraint CreateHavingValueConstraint(IColumn column)
    {
        var valueColumn = new QColumn(column.Name.Database);
        IConstraint hasValueConstraint = new QNullConstraint(valueColumn, NullConstraintOperator.IsNot);
        if (IsStringColumn(column))
            hasValueConstraint = new QCompositeConstraint(
                new[]
                {
                    hasValueConstraint, new QTwoExpressionConstraint(valueColumn, ConstraintOperator.NotEqual, QLiteral.EmptyString)
                },
                CompositeConstraintOperator.And);

        return hasValueConstraint;
    }

    // SQL COUNT over a column skips NULLs, so this yields the number of non-null values.
    private static QExpressionColumn CreateNotNullCountColumn(IColumn column, string notNullCountColumnName) =>
        new(new QAggregateExpression(new QColumn(column.Name.Database), AggregationFunction.Count), notNullCountColumnName);

    private static QExpressionColumn CreateNotNullOrEmptyCountColumn(IColumn column, string notNullOrEmptyCountColumnName) =>
        new(new QAggregateExpression(CreateEmptyAsNullColumnExpression(column), AggregationFunction.Count), notNullOrEmptyCountColumnName);

    private static QExpressionColumn CreateDistinctCountColumn(IColumn column, string distinctCountColumnName) =>
        new(new QAggregateExpression(CreateEmptyAsNullColumnExpression(column), AggregationFunction.CountDistinct), distinctCountColumnName);

    // Non-string columns are returned as a plain column reference; string columns are wrapped so
    // that empty strings read as NULL.
    private static IExpression CreateEmptyAsNullColumnExpression(IColumn column)
    {
        if (!IsStringColumn(column))
        {
            IExpression expression = new QColumn(column.Name.Database);
            return expression;
        }
        return CreateEmptyStringAsNullExpression(new QColumn(column.Name.Database));
    }

    private static bool IsStringColumn(IColumn column) => column.DataType is StringDataType;

    private static QExpressionColumn CreateMaxValueExpression(IColumn column, string maxValueColumnName) =>
        new(new QAggregateExpression(new QColumn(column.Name.Database), AggregationFunction.Max), maxValueColumnName);

    private static QExpressionColumn CreateRowsCountColumn(string countColumnName) =>
        new(new QRowCount(), countColumnName);

    // Builds CASE WHEN column = '' THEN NULL ELSE column END.
    private static IExpression CreateEmptyStringAsNullExpression(QColumn targetColumn)
    {
        var caseExpression = new QCase();
        caseExpression.AddWhenThenClause(
            new QTwoExpressionConstraint(targetColumn, ConstraintOperator.Equal, QLiteral.EmptyString),
            QLiteral.Null);
        caseExpression.ElseExpression = targetColumn;
        return caseExpression;
    }
}
