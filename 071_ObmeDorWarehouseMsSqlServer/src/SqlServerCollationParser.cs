/*
 * Turns a SQL Server collation name into a Collation. A name ending in BIN or BIN2, in any case,
 * becomes binary sort. Otherwise it must contain exactly one _CI/_CS plus _AI/_AS group, so
 * "Latin1_General_CI_AS" gives a dictionary sort that is case-insensitive and accent-sensitive.
 */
using System;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer
{
	[SingleInstance(As = new[] { typeof(ISqlServerCollationParser) })]
	public class SqlServerCollationParser : ISqlServerCollationParser
	{
		private static readonly Regex CaseAndAccentRegex = new Regex(@"_C[IS]_A[IS]($|_)", RegexOptions.Compiled);

		public Collation Parse(string collation)
		{
			string upperCaseCollation = collation.ToUpperInvariant();
			if (upperCaseCollation.EndsWith("BIN", StringComparison.Ordinal) || upperCaseCollation.EndsWith("BIN2", StringComparison.Ordinal))
				return Collation.BinarySort;

			MatchCollection matches = CaseAndAccentRegex.Matches(collation);
			// Zero matches or more than one match are both rejected, so an ambiguous name such as
			// one holding two case/accent groups throws InvalidCollationException.
			if (matches.Count != 1)
				throw new InvalidCollationException(collation);

			string caseAndAccent = matches[0].Value;
			bool isCaseSensitive = caseAndAccent.Contains("CS");
			bool isAccentSensitive = caseAndAccent.Contains("AS");
			return Collation.DictionarySort(isCaseSensitive, isAccentSensitive);
		}
	}

	public class InvalidCollationException : Exception
	{
		public InvalidCollationException(string collation)
			: base("Invalid collation: " + collation) {}
	}
}
