/*
 * Checks a whole statement against the default root of an MsSqlGrammar built with true and "@IN",
 * returning only error-level parser messages; the language is built lazily once per instance.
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
	public class StatementSqlValidator : ISqlValidator
	{
		private LanguageData Language => _language.Value;

		/// <summary>
		/// An empty sequence means no errors; warnings are filtered out.
		/// </summary>
		public IEnumerable<LogMessage> ValidateStatement(string sqlStatement) => new Parser(Language)
			.Parse(sqlStatement).ParserMessages.Where(m => m.Level == ErrorLevel.Error);

		private static MsSqlGrammar CreateGrammar() => new(true, "@IN");

		private readonly Lazy<LanguageData> _language = new (()=>new LanguageData(CreateGrammar()));
	}
}
