/*
 * Turns SQL graph expressions into T-SQL text for SQL Server warehouses by overriding the dialect
 * hooks of the base WarehouseQuerySqlGenerator. It uses TOP instead of LIMIT, + for string
 * concatenation, COUNT_BIG, LEN, CAST with names from the injected data type name generator, and
 * OPTION (USE HINT(...)) for hints. Expression overloads call back into this generator through
 * GenerateSql(this), so nested parts share its dialect. Multi-line constructs take their inner
 * lines from IndentedGenerator, whose NewLine places them one level deeper. The date functions
 * each support a single unit or format set and throw ArgumentOutOfRangeException for any other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using ObmeDor.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
	/// <summary>
	/// SQL query generator for the MS SQL Server based warehouses.  Warning: the SQL returned from this class probably
	/// does not validate because it contains non-standard SQL.  It's real use is after additional processing in an
	/// <see cref="IQueryPreProcessor"/> thereby producing valid MS SQL Server compliant SQL.
	/// </summary>
	public abstract class MsSqlWarehouseQuerySqlGenerator : WarehouseQuerySqlGenerator
	{
		private readonly IMsSqlServerQueryDataTypeNameGenerator _dataTypeNameGenerator;

		/// <summary>
		/// Subclasses return a generator one indent level deeper; it is used for nested bodies and
		/// by Indented.
		/// </summary>
		protected abstract MsSqlWarehouseQuerySqlGenerator IndentedGenerator();

		protected MsSqlWarehouseQuerySqlGenerator(IIdentifierSqlGenerator identifierSqlGenerator, INamedTableIdResolver schemaInfo, IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator) : base(identifierSqlGenerator, schemaInfo)
		{
			_dataTypeNameGenerator = dataTypeNameGenerator;
		}

		/// <summary>
		/// Adds escaping of '[' to the base LIKE replacements, because SQL Server reads brackets in
		/// LIKE patterns as character-class syntax.
		/// </summary>
		protected override IReadOnlyList<StringReplacement> LikeReplacements => base.LikeReplacements.Concat(new[]
		{
			// https://learn.microsoft.com/en-us/sql/t-sql/language-elements/like-transact-sql?view=sql-server-ver16
			new StringReplacement("[", @"\[") // We do allow '[' to match literally - MS SQL Server examples do this and it allows patterns to still work.
		}).ToList();

		/// <summary>
		/// The column is rendered as a string, with a cast if needed, before it is escaped for
		/// LIKE.
		/// </summary>
		public override string GenerateSql(QStringColumnCondition sqlCondition) => EscapeForLike(ExpressionAsString(sqlCondition.Column));

		protected override string FormatValue(SqlDataType dataType, object value) => new MsSqlServerQueryValueFormatter().FormatValue(dataType, value);

		/// <summary>
		/// Appends COLLATE only when Collation is non-empty and either the data type is null or
		/// Match picks its second case, the only one returning true. The conditional operator binds
		/// last, so the whole || expression forms its condition.
		/// </summary>
		protected override string GenerateCollateExpression(QColumnBase col, string sql) => col.DataType?.Match(
			_ => false,
			_ => true,
			_ => false,
			_ => false,
			_ => false,
			_ => false,
			_ => false
		) == false || !col.Collation.IsNotEmpty() ? sql : sql + " COLLATE " + col.Collation;

		protected override string GenerateTopSql(int top) => $"TOP {top}";

		/// <summary>
		/// SQL Server has no LIMIT clause, so row limits come from GenerateTopSql alone.
		/// </summary>
		protected override string GenerateLimitSql(int top) => string.Empty;

		public override string GenerateSql(QConcat sqlConcat) => ConcatStrings(sqlConcat.PartsToConcat.Select(ExpressionAsString));

		/// <summary>
		/// Non-string expressions are cast to their string counterpart so that + in ConcatStrings
		/// concatenates rather than adds; a null or string type passes through uncast.
		/// </summary>
		private string ExpressionAsString(IExpression expression)
		{
			var sql = expression.GenerateSql(this);
			switch (expression.DataType)
			{
				case null:
				case SqlStringDataType:
					return sql;
				case var dataType:
					var dataTypeAsString = dataType.ToStringDataType();
					return GenerateCastExpression(dataTypeAsString, sql);
			}
		}

		protected override string ConcatStrings(IEnumerable<string> parts) => parts.Join(" + ");

		protected override string CountFunctionName => "COUNT_BIG";

		protected override string GetLengthExpression(string sql) => $"LEN({sql})";

		protected override string GenerateHints(IEnumerable<string> hints)
		{
			var indentedGenerator = IndentedGenerator();
			// Example: hints A and B give OPTION (, then USE HINT('A'), and USE HINT('B') on
			// indented lines, then the closing parenthesis on its own line.
			return NewLine + "OPTION (" + indentedGenerator.NewLine + hints.Select(h => "USE HINT('" + h + "')").Join("," + indentedGenerator.NewLine) + NewLine + ")";
		}

		protected override string GenerateCastExpression(SqlDataType dataType, string sql) => $"CAST({sql} AS {_dataTypeNameGenerator.GenerateDataTypeName(dataType)})";

		/// <summary>
		/// Divisor that turns a difference in seconds into fractional days.
		/// </summary>
		private static readonly double SecondsInDay = TimeSpan.FromDays(1).TotalSeconds;

		public override string GenerateSql(QTimeZoneConversionExpression timeZoneConversionExpression)
		{
			// When the source and destination ids match, the expression is emitted with no
			// conversion call.
			if (timeZoneConversionExpression.SourceTimeZoneId != timeZoneConversionExpression.DestinationTimeZoneId)
			{
				return
					$"[Staging].[{ScriptNames.TimeZoneToTimeZone}]({timeZoneConversionExpression.DateTimeExpression.GenerateSql(this)}, {GenerateSql(new QLiteral(SqlStringDataType.Max, timeZoneConversionExpression.SourceTimeZoneId))}, {GenerateSql(new QLiteral(SqlStringDataType.Max, timeZoneConversionExpression.DestinationTimeZoneId))})"; // Note that QTimeZoneConversionExpression's SourceTimeZoneId and DestinationTimeZoneId strings is actually the TimeZoneIds, not their UUIDs, which is required for use in generated SQL.
			}
			
			return timeZoneConversionExpression.DateTimeExpression.GenerateSql(this);
		}

		public override string GenerateSql(QGreatestExpression greatestExpression)
		{
			// Emulates a greatest function with a VALUES derived table. Example: a and b give
			// (SELECT MAX(V) FROM (VALUES (a), (b)) AS VALUE(V)). MAX skips NULLs, so the result
			// is NULL only when every input is.
			return $"(SELECT MAX(V) FROM (VALUES {greatestExpression.Expressions.Join(", ", e => $"({e.GenerateSql(this)})")}) AS VALUE(V))";
		}

		public override string GenerateSql(QDateDiff dateDiff)
		{
			var (diffUnitStr, divisionValue) = GetDifferenceDivisionParts(dateDiff.DifferenceUnits);
			// Example: times 43200 seconds apart give DATEDIFF(SECOND, s, e) / 86400.0, which is
			// 0.5. The F1 format with the invariant culture always renders the decimal point, so
			// the fraction is not lost to integer division.
			return $"DATEDIFF({diffUnitStr}, {dateDiff.StartDateExpression.GenerateSql(this)}, {dateDiff.EndDateExpression.GenerateSql(this)}) / {divisionValue.ToString("F1", System.Globalization.CultureInfo.InvariantCulture)}"; // Division to ensure floating point result
		}

		private static (string diffUnitStr, double divisionValue) GetDifferenceDivisionParts(DateDifferenceUnits units)
		{
			if (units == DateDifferenceUnits.Seconds) return ("SECOND", SecondsInDay);
			throw new ArgumentOutOfRangeException(nameof(units), units, null);
		}

		public override string GenerateSql(QDateAdd dateAdd)
		{
			return $"DATEADD({ConvertToString(dateAdd)}, {dateAdd.NumberExpression.GenerateSql(this)}, {dateAdd.DateExpression.GenerateSql(this)})";
		}

		private static string ConvertToString(QDateAdd dateAdd)
		{
			if (dateAdd.DatePart == DateAddUnits.Days) return "DAY";
			throw new ArgumentOutOfRangeException(nameof(dateAdd), dateAdd, "Invalid date part for DATEADD");
		}

		public override string GenerateSql(QDateFormat dateFormat)
		{
			return dateFormat.Format switch
			{
				DateFormat.YearMonth => $"FORMAT({dateFormat.Expression.GenerateSql(this)}, 'yyyyMM')",
				DateFormat.YearMonthDay => $"FORMAT({dateFormat.Expression.GenerateSql(this)}, 'yyyyMMdd')",
				_ => throw new ArgumentOutOfRangeException(nameof(dateFormat.Format), dateFormat.Format, null)
			};
		}

		protected override string GenerateSql(QUnpivot sqlUnpivot)
		{
			// The VALUES body comes from the indented generator so that its rows sit one level
			// deeper inside CROSS APPLY.
			var fromPart = IndentedGenerator().GenerateUnpivotTableBody(sqlUnpivot);

			// The column list puts the pivot column first, then the measures in MeasureColumns
			// order, matching the tuple order built in GenerateUnpivotTableBody.
			var unpivotTableSpec = sqlUnpivot.MeasureColumns.Select(GenerateUnpivotTableSpecificationColumn).Prepend(GenerateUnpivotTableSpecificationColumn(sqlUnpivot.PivotColumn)).Join(", ");

			return NewLine + "CROSS APPLY (" + fromPart + NewLine + ") AS " + GenerateSql(sqlUnpivot.Alias) + " (" + unpivotTableSpec + ")";
		}

		private string GenerateUnpivotTableSpecificationColumn(QColumn column) => GenerateSql(column.SourceName);

		protected string GenerateUnpivotTableBody(QUnpivot sqlUnpivot)
		{
			var values = new List<string>();

			// Each pivot key value becomes one VALUES row. Example: key 'Q1' with measures M1 and
			// M2 mapped to columns c1 and c2 gives ('Q1', c1, c2).
			foreach (var pivotValue in sqlUnpivot.PivotKeyValues)
			{
				var inColumnsByMeasureColumn = sqlUnpivot.InColumnsByMeasureColumnForValue(pivotValue);

				// A measure with no in-column for this key yields NULL through
				// GenerateSqlForInColumn, so every row keeps the same width.
				var valueExpressions = sqlUnpivot.MeasureColumns.Select(c => GenerateSqlForInColumn(inColumnsByMeasureColumn.Get(c)));
				var value = "(" + GenerateSql(pivotValue) + ", " + valueExpressions.Join(", ") + ")";
				values.Add(value);
			}

			return "VALUES" + NewLine + values.Join("," + NewLine);
		}

		private string GenerateSqlForInColumn(QColumn inColumn)
		{
			return inColumn != null
				? GenerateSql(inColumn)
				: GenerateSql(QLiteral.Null);
		}

		/// <summary>
		/// Sealed so that the base class always gets its indentation from IndentedGenerator.
		/// </summary>
		protected sealed override WarehouseQuerySqlGenerator Indented() => IndentedGenerator();
	}
}
