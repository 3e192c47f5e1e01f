/*
 * Replaces the @INALIAS token with the explicit identifier given at construction, rendered by the
 * caller's SQL generator.
 */
using Pelvazo.Primitives;

using ObmeDor.SqlGraph;


namespace ObmeDor.Core.Relational.Query;


// Substitutes the source table alias token in SQL strings
public class SourceTableAliasSqlTokenReplacer : SourceSqlTokenReplacer
{
	private const string SourceTableAliasIdentifier = "@INALIAS";
	private string _explicitIdentifier;

	public SourceTableAliasSqlTokenReplacer(string explicitIdentifier)
		: base(SourceTableAliasIdentifier)
	{
		_explicitIdentifier = explicitIdentifier;
	}

	protected override string GetReplacementExpression(IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
	{
		return sqlGenerator.GenerateSql(_explicitIdentifier);
	}
}
