/*
 * Records one column reference with table, location and source text.
 */
namespace ObmeDor.SqlParser.Visitors
{
	public record ExplicitlyUsedColumn(string ColumnName, string TableName, int Line, int Position, string ColumnText)
	{
		/// <summary>
		/// For references with no table; TableName becomes empty.
		/// </summary>
		public ExplicitlyUsedColumn(string columnName, int line, int position, string columnText) : this(columnName, string.Empty, line, position, columnText)
		{
		}
	}
}
