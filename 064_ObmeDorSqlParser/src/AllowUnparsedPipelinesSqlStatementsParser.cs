/*
 * Supplies the two Irony languages that SqlStatementsParser parses with, each built from an
 * MsSqlGrammar given true as its first argument and with AST creation on; the statement grammar
 * also gets "@IN", the expression grammar "@IN" and "@INALIAS".
 */
using System;
using System.Runtime.CompilerServices;
using Autofac.AttributeExtensions;
using Irony.Parsing;
using Irony;
using ObmeDor.SqlParser.Grammar;

namespace ObmeDor.SqlParser
{
	[SingleInstance(AsImplementedInterfaces = false)]
	public class AllowUnparsedPipelinesSqlStatementsParser : SqlStatementsParser
	{
		protected override LanguageData StatementLanguage => _statementLanguage.Value;
		protected override LanguageData ExpressionLanguage => _expressionLanguage.Value;

		private static MsSqlGrammar CreateStatementGrammar() =>
			new(true, "@IN") { LanguageFlags = LanguageFlags.CreateAst };

		private static MsSqlGrammar CreateExpressionGrammar() =>
			new(true, "@IN", "@INALIAS") { LanguageFlags = LanguageFlags.CreateAst };

		/// <summary>
		/// Each language is built once per instance, on first use, so a grammar is only constructed
		/// when that kind of parse is first requested.
		/// </summary>
		private readonly Lazy<LanguageData> _statementLanguage = new (()=>new LanguageData(CreateStatementGrammar()));
		private readonly Lazy<LanguageData> _expressionLanguage = new (()=>new LanguageData(CreateExpressionGrammar()));
	}
}
