/*
 * Builds the table-name rule as a choice among every term from TableTermsProvider; being transient
 * with no AST node of its own, it passes the matched term's node through.
 */
using System.Linq;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;

namespace ObmeDor.SqlParser.Grammar
{
	public class TableName: NamedNonTerminalBase
	{
		private readonly TableTermsProvider _tableTermsProvider;

		public TableName(TableTermsProvider tableTermsProvider):base("tableName")
		{
			_tableTermsProvider = tableTermsProvider;
			Flags |= TermFlags.IsTransient | TermFlags.NoAstNode;
		}

		protected override BnfExpression StatementDefinition()
		{
			return _tableTermsProvider.Terms().Select(term => new BnfExpression(term)).Aggregate((agg, e) => agg | e);
		}
	}
}
