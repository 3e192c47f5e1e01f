/*
 * Profiles one column with a single aggregate SELECT over its table: total rows, distinct values,
 * non-null rows, non-null-and-non-empty rows, and the maximum when the column is an integer type.
 * ProfileColumnCounts builds the query, runs it through the cancellation context manager against
 * the executor's warehouse, and reads the first result row back by column alias. Query building
 * and ExtractResults are linked only through the alias constants. Whether the MaxValue column is
 * present in the result schema is what later marks the values as integers.
 */
using System;
using System.Linq;

using Autofac.AttributeExtensions;
using Pelvazo.Primitives;

using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;


namespace ObmeDor.Core.Relational.Profiling;


/// <summary>
/// MaxValue is only meaningful when IsIntValues is true; otherwise ExtractResults sets it to 0.
/// </summary>
public record ColumnCountsProfile(long DistinctCount, long RowsCount, long NotNullCount, long NotNullOrEmptyCount, bool IsIntValues, long MaxValue);


[SingleInstance(As = new[] { typeof(IColumnCountsProfiler) })]
public class ColumnCountsProfiler : IColumnCountsProfiler
{
	private IQueryCancellationContextManager _queryCancellationContextManager;

	// The aliases below are shared by query building and by the Ordinal lookups in ExtractResults.
	// Renaming one on only one side makes the lookup fail.
	private const string DistinctCountColumnName = "DistinctCount";
	private const string CountColumnName = "Count";
	private const string NotNullCountColumnName = "NotNullCount";
	private const string NotNullOrEmptyCountColumnName = "NotNullOrEmptyCount";
	private const string MaxValueColumnName = "MaxValue";

	public ColumnCountsProfiler(IQueryCancellationContextManager queryCancellationContextManager)
	{
		_queryCancellationContextManager = queryCancellationContextManager;
	}

	#region IColumnCountsProfiler. Implementation

	public ColumnCountsProfile ProfileColumnCounts(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, System.Threading.CancellationToken cancellationToken)
	{
		IQuerySql profileCountsQuery = CreateProfileCountsQuery(tableId, column);
		IDataTable result = ExecuteTableQuery(profileCountsQuery, commandExecutor, cancellationToken);

		// First throws if the result has no rows. Only the first row is read.
		return ExtractResults(result.Schema, result.Rows.First());
	}
	#endregion

	private static IQuerySql CreateProfileCountsQuery(ITableId tableId, IColumn column)
	{
		var table = new QTable(tableId);
		var select = new QSelect(table);

		select.AddColumn(CreateRowsCountColumn());
		select.AddColumn(CreateDistinctCountColumn(column, table));
		select.AddColumn(CreateNotNullCountColumn(column, table));
		select.AddColumn(CreateNotNullOrEmptyCountColumn(column, table));

		// Only IntegerDataType columns get a MaxValue column. Its absence is what makes
		// ExtractResults report IsIntValues as false and MaxValue as 0.
		if(column.DataType is IntegerDataType)
			select.AddColumn(CreateMaxValueExpression(column, table));

		return select;
	}

	private static QExpressionColumn CreateRowsCountColumn()
	{
		return new QExpressionColumn(new QRowCount(), CountColumnName);
	}

	private static QExpressionColumn CreateDistinctCountColumn(IColumn column, QTable table)
	{
		// For string columns, empty strings are mapped to NULL before the distinct aggregate, so
		// '' is not counted as a value of its own.
		IExpression columnExpression = ColumnProfileQueryHelper.CreateEmptyAsNullColumnExpression(column, table);
		return new QExpressionColumn(new QAggregateExpression(columnExpression, AggregationFunction.Distinct), DistinctCountColumnName);
	}

	private static QExpressionColumn CreateNotNullCountColumn(IColumn column, QTable table)
	{
		// The plain column is aggregated here, so empty strings still count as non-null. Only
		// NULLs are left out.
		var columnName = new QColumn(column.Name.Database) { Table = table };
		return new QExpressionColumn(new QAggregateExpression(columnName, AggregationFunction.Count), NotNullCountColumnName);
	}

	private static QExpressionColumn CreateNotNullOrEmptyCountColumn(IColumn column, QTable table)
	{
		// Same as the not-null count, except that for string columns empty strings become NULL
		// first and drop out. For other types the two counts are equal.
		IExpression columnExpression = ColumnProfileQueryHelper.CreateEmptyAsNullColumnExpression(column, table);
		return new QExpressionColumn(new QAggregateExpression(columnExpression, AggregationFunction.Count), NotNullOrEmptyCountColumnName);
	}

	private static QExpressionColumn CreateMaxValueExpression(IColumn column, QTable table)
	{
		var columnName = new QColumn(column.Name.Database) { Table = table };
		return new QExpressionColumn(new QAggregateExpression(columnName, AggregationFunction.Max), MaxValueColumnName);
	}


	private IDataTable ExecuteTableQuery(IQuerySql profilingQuery, IWarehouseCommandExecutor commandExecutor, System.Threading.CancellationToken cancellationToken)
	{
		return _queryCancellationContextManager.RunInCancellationContext(ct => commandExecutor.ExecuteTableQuery(profilingQuery, ct), commandExecutor.WarehouseIdentifier, cancellationToken);
	}

	private static ColumnCountsProfile ExtractResults(IDataTableSchema resultSchema, IDataRow resultsRow)
	{
		// The integer flag comes from the result schema rather than from the column's data type.
		// It therefore follows exactly what CreateProfileCountsQuery added.
		bool isIntValues = resultSchema.Columns.Any(c => c.ColumnName == MaxValueColumnName);

		// The counts are unboxed directly as long. MaxValue goes through Convert.ToInt64 instead,
		// so a narrower integer such as int 42 becomes 42L.
		return new ColumnCountsProfile(
				(long)resultsRow[resultSchema.Ordinal(DistinctCountColumnName)],
				(long)resultsRow[resultSchema.Ordinal(CountColumnName)],
				(long)resultsRow[resultSchema.Ordinal(NotNullCountColumnName)],
				(long)resultsRow[resultSchema.Ordinal(NotNullOrEmptyCountColumnName)],
				isIntValues,
				(isIntValues) ? Convert.ToInt64(resultsRow[resultSchema.Ordinal(MaxValueColumnName)], System.Globalization.CultureInfo.InvariantCulture) : 0);
	}
}
