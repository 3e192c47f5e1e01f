/*
 * Replaces the @IN token with either a table id or a plain identifier. The choice is made through
 * two private subclasses built by ForTable and ForIdentifier. Each subclass renders its value with
 * the matching GenerateSql overload, and the protected constructor fixes the token to @IN for all
 * of them.
 */
using ObmeDor.SqlGraph;
using Pelvazo.Text;


namespace ObmeDor.Core.Relational.Query;


// Substitutes tokens in SQL strings for table qualifiers
public abstract class SourceTableSqlTokenReplacer : SourceSqlTokenReplacer
{
	#region Types

	private class TableReplacer : SourceTableSqlTokenReplacer
	{
		private ITableId _table;

		public TableReplacer(ITableId sourceTableId)
		{
			_table = sourceTableId;
		}

		protected override string GetReplacementExpression(IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
		{
			// The table id is rendered through the ITableId overload of GenerateSql.
			return sqlGenerator.GenerateSql(_table);
		}
	}

	private class IdentifierReplacer : SourceTableSqlTokenReplacer
	{
		private string _identifier;

		public IdentifierReplacer(string identifier)
		{
			_identifier = identifier;
		}

		protected override string GetReplacementExpression(IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
		{
			// The identifier is rendered through the string overload of GenerateSql.
			return sqlGenerator.GenerateSql(_identifier);
		}
	}

	#endregion

	public const string SourceTableIdentifier = "@IN";

	protected SourceTableSqlTokenReplacer()
		: base(SourceTableIdentifier)
	{
	}

	public static SourceTableSqlTokenReplacer ForTable(ITableId sourceTableId)
	{
		return new TableReplacer(sourceTableId);
	}

	public static SourceTableSqlTokenReplacer ForIdentifier(string identifier)
	{
		return new IdentifierReplacer(identifier);
	}
}
