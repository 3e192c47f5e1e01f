/*
 * Base for replacers that swap one fixed token in SQL text for an expression supplied by a
 * subclass. Matching ignores case and only hits the token where it stands alone between
 * separators.
 */
using System;
using System.Text.RegularExpressions;

using ObmeDor.SqlGraph;
using Pelvazo.Text;


namespace ObmeDor.Core.Relational.Query;


// Base class for tokens used to substitute local source columns into pipeline queries
public abstract class SourceSqlTokenReplacer : ISqlTokenReplacer
{
	private readonly Regex _tokenRegEx;
	private const string ValidTokenRegex = @"(^|[\s.,\(])({0})([\s.,\)]|$)";

	protected abstract string GetReplacementExpression(IQuerySqlGenerator querySqlGenerator, INamedTableIdResolver tableIdResolver);

	protected SourceSqlTokenReplacer(string token)
	{
		// The token is escaped, so any regex metacharacters in it are matched literally.
		_tokenRegEx = new Regex(ValidTokenRegex.FormatWith(token.EscapeForRegex()), RegexOptions.IgnoreCase);
	}

	public string ReplaceTokensWithExpression(string statement, IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
	{
		// The boundary characters consumed by the match are written back around the replacement,
		// so "(@IN)" becomes "(" + expression + ")".
		return _tokenRegEx.Replace(
				statement,
				match => match.Groups[1]?.ToString() + GetReplacementExpression(sqlGenerator, tableIdResolver) + match.Groups[3]?.ToString());
	}
}
