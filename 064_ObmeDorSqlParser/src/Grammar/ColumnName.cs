/*
 * Defines the grammar rule for a column reference: a bare identifier, a table term followed by a
 * dot and an identifier, or either form wrapped in parentheses. Being transient, it leaves only
 * its matched child in the parse tree.
 */
using System.Linq;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;

namespace ObmeDor.SqlParser.Grammar
{
	public class ColumnName: NamedNonTerminalBase
	{
		private readonly GrammarPartsFactory _grammarPartsFactory;
		private readonly TableTermsProvider _tableTermsProvider;

		public ColumnName(GrammarPartsFactory grammarPartsFactory, TableTermsProvider tableTermsProvider):base("columnName")
		{
			_grammarPartsFactory = grammarPartsFactory;
			_tableTermsProvider = tableTermsProvider;
			this.SetFlag(TermFlags.IsTransient, true);
		}

		protected override BnfExpression StatementDefinition()
		{
			var simpleColumnName = _grammarPartsFactory.CreateNonTerminal<SimpleColumnNameNode>("simpleColumnName");
			simpleColumnName.Rule = _grammarPartsFactory.Identifier;

			var qualifiedColumnName = _grammarPartsFactory.CreateNonTerminal<QualifiedColumnNameNode>("qualifiedColumnName");
			// One alternative per table term, joined with |; Aggregate never sees an empty list
			// because the provider always yields at least three terms.
			qualifiedColumnName.Rule = _tableTermsProvider.Terms().Select(t => t + _grammarPartsFactory.Dot + _grammarPartsFactory.Identifier).Aggregate((agg, t) => agg | t);

			var innerColumnName = _grammarPartsFactory.CreateTransientNonTerminal("innerColumnName");
			innerColumnName.Rule = simpleColumnName | qualifiedColumnName;
			// Recursion through this allows nested parentheses, so ((a)) parses.
			return innerColumnName | _grammarPartsFactory.OpenParen + this + _grammarPartsFactory.CloseParen;
		}
	}
}
