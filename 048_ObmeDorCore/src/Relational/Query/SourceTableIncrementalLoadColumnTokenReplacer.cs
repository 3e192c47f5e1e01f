
/*
 * Replaces the @COLUMN token with the column name given at construction, rendered as an identifier
 * by the caller's SQL generator.
 */
using ObmeDor.SqlGraph;


namespace ObmeDor.Core.Relational.Query;


public class SourceTableIncrementalLoadColumnTokenReplacer : SourceSqlTokenReplacer
{
	public const string TimestampColumnIdentifier = "@COLUMN";

	private string _columnName;

	public SourceTableIncrementalLoadColumnTokenReplacer(string columnName)
		: base(TimestampColumnIdentifier)
	{
		_columnName = columnName;
	}

	protected override string GetReplacementExpression(IQuerySqlGenerator querySqlGenerator, INamedTableIdResolver tableIdResolver)
	{
		return querySqlGenerator.GenerateSql(_columnName);
	}
}
