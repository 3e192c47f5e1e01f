/*
 * Checks text against the Expression entry point of an MsSqlGrammar built with true, "@IN" and
 * "@INALIAS", keeping only error-level parser messages; unlike the parsers' grammars, this one
 * does not set LanguageFlags.CreateAst.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Irony.Parsing;
using Irony;
using ObmeDor.SqlParser.Grammar;

namespace ObmeDor.SqlParser
{
	[SingleInstance(AsImplementedInterfaces = false)]
	public class CalculationSqlValidator : ISqlValidator
	{
		private LanguageData Language => _language.Value;

		/// <summary>
		/// An empty sequence means the text parsed without errors; warnings and informational
		/// messages are dropped.
		/// </summary>
		public IEnumerable<LogMessage> ValidateStatement(string sqlStatement) => new Parser(Language, ((MsSqlGrammar)Language.Grammar).Expression)
			.Parse(sqlStatement).ParserMessages.Where(m => m.Level == ErrorLevel.Error);

		private static MsSqlGrammar CreateGrammar() => new(true, "@IN", "@INALIAS");

		private readonly Lazy<LanguageData> _language = new (()=>new LanguageData(CreateGrammar()));
	}
}
