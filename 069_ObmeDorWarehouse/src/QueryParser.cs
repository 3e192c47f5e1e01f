/*
 * Rewrites a SQL template by tokenizing it and parsing the tokens back into text. Plain text
 * passes through, identifiers and quoted strings are re-escaped, and each parameter found in the
 * mapping is replaced by its mapped text. ParseQuery must set the static mapping before parsing,
 * because the parameter parser reads it at parse time.
 */
using System.Collections.Immutable;
using System.Linq;
using Superpower;
using Superpower.Model;
using Superpower.Parsers;
using Pelvazo.Text;

namespace ObmeDor.Warehouse
{
    public static class QueryParser
    {
        public static TokenListParser<QueryToken, string[]> Instance { get; set; }
        /// <summary>
        /// This static is read by the parameter parser. ParseQuery sets it and parses under a
        /// lock, so concurrent ParseQuery calls do not see each other's mapping.
        /// </summary>
        public static ImmutableDictionary<string, string> ParameterMapping { get; set; }

        private static readonly object ParseLock = new object();

        static QueryParser()
        {
            // Parameters missing from the mapping, such as @@ROWCOUNT, are emitted unchanged.
            TokenListParser<QueryToken, string> parameterParser =
                Token.EqualTo(QueryToken.Parameter).Apply(QueryTokenizer.Parameter)
                    .Select(p => ParameterMapping.ContainsKey(p) ? ParameterMapping[p] : p);

            TokenListParser<QueryToken, string> queryTextParser =
                Token.EqualTo(QueryToken.QueryText).Apply(QueryTokenizer.QueryText);

            TokenListParser<QueryToken, string> identifierParser =
                Token.EqualTo(QueryToken.Identifier).Apply(QueryTokenizer.Identifier)
                    .Select(i => $"[{i.EscapeByDoubling("]")}]");

            TokenListParser<QueryToken, string> stringParser =
                Token.EqualTo(QueryToken.EscapedString).Apply(QueryTokenizer.SqlEscapedStringWithNewLines)
                    .Select(s => $"'{s.EscapeByDoubling("'")}'");

            Instance = queryTextParser.Or(parameterParser).Or(identifierParser).Or(stringParser).Many();
        }

        public static string ParseQuery(string query,
            ImmutableDictionary<string, string> parameterMapping)
        {
            // Tokenizing does not read the mapping, so it runs outside the lock.
            var sqlTextTokenList = QueryTokenizer.Instance.Tokenize(query);
            lock (ParseLock)
            {
                ParameterMapping = parameterMapping;
                ValidateParametersUsed(sqlTextTokenList, parameterMapping);
                // For example, "x = @p" with @p mapped to 42 yields "x = 42".
                return Instance.Parse(sqlTextTokenList).Join("");
            }
        }

        private static void ValidateParametersUsed(TokenList<QueryToken> parameterTokens,
            ImmutableDictionary<string, string> parameterMapping)
        {
            // Keys are compared with the raw text of every token, so a key needs its @ prefix to
            // match a parameter.
            var unusedParams =
                parameterMapping.Keys.Where(p =>
                    !parameterTokens.Select(t => t.ToStringValue()).Contains(p)).ToList();
            if (unusedParams.Any())
            {
                throw new ParameterNotUsedInQueryException(unusedParams.Join(", "));
            }
        }
    }
}
