/*
 * Checks a whole statement against the default root of an MsSqlGrammar built with true alone,
 * passing neither "@IN" nor "@INALIAS", and returns only error-level parser messages.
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
	public class WarehouseQuerySqlValidator : ISqlValidator
	{
		private LanguageData Language => _language.Value;

		/// <summary>
		/// An empty sequence means no errors; warnings are filtered out.
		/// </summary>
		public IEnumerable<LogMessage> ValidateStatement(string sqlStatement) => new Parser(Language)
			.Parse(sqlStatement).ParserMessages.Where(m => m.Level == ErrorLevel.Error);

		private static MsSqlGrammar CreateGrammar() => new(true);

		private readonly Lazy<LanguageData> _language = new (()=>new LanguageData(CreateGrammar()));
	}
}
