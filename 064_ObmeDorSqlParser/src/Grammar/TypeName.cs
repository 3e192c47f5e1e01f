/*
 * Defines the SQL type-name rule as a choice of fixed type keywords, each accepted bare or in
 * square brackets; the rule is transient, so only the matched keyword remains in the tree.
 */
using Irony.Parsing;

namespace ObmeDor.SqlParser.Grammar
{
	public class TypeName: NamedNonTerminalBase
	{
		private readonly GrammarPartsFactory _grammarPartsFactory;

		public TypeName(GrammarPartsFactory grammarPartsFactory):base("typeName")
		{
			_grammarPartsFactory = grammarPartsFactory;
			SetFlag(TermFlags.IsTransient, true);
		}

		protected override BnfExpression StatementDefinition()
		{
			return TypeRule("char") | TypeRule("varchar") | TypeRule("text") | TypeRule("nchar") | TypeRule("nvarchar") | TypeRule("ntext")
			       | TypeRule("decimal") | TypeRule("numeric") | TypeRule("number") | TypeRule("bit") | TypeRule("tinyint") | TypeRule("smallint")
			       | TypeRule("int") | TypeRule("bigint") | TypeRule("smallmoney") | TypeRule("money") | TypeRule("float") | TypeRule("real")
			       | TypeRule("date") | TypeRule("smalldateTime") | TypeRule("dateTime") | TypeRule("dateTime2") | TypeRule("dateTimeoffset")
			       | TypeRule("time") | TypeRule("binary") | TypeRule("varbinary") | TypeRule("image") | TypeRule("timestamp") | TypeRule("hierarchyid")
			       | TypeRule("uniqueidentifier") | TypeRule("sql_variant") | TypeRule("geography") | TypeRule("geometry") | TypeRule("xml");
		}

		/// <summary>
		/// For int, creates the terms int and [int]; the bracketed one is reserved, registered with
		/// the factory and outputs the plain term, so both spellings reach later stages as the same
		/// terminal.
		/// </summary>
		private BnfExpression TypeRule(string name)
		{
			var term = _grammarPartsFactory.GetTerm(name);
			var bracketedTerm = _grammarPartsFactory.GetTerm("[" + name + "]");
			bracketedTerm.SetOutputTerminal(_grammarPartsFactory.TargetGrammar, term);
			bracketedTerm.SetFlag(TermFlags.IsReservedWord);
			_grammarPartsFactory.RegisterNonGrammarTerminal(bracketedTerm);
			return bracketedTerm | term;
		}
	}
}
