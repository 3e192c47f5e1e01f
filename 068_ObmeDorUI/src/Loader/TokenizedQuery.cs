/*
 * Holds the result of tokenizing a query: a template with {n} placeholders and the arguments,
 * where Arguments[n] supplies the value for {n}.
 */
using System.Collections.Generic;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon;

namespace ObmeDor.UI.Loader
{
    public class TokenizedQuery
    {
        public TokenizedQuery(string formattableQuery, IReadOnlyList<IQueryArgument> arguments)
        {
            FormattableQuery = formattableQuery;
            Arguments = arguments;
        }

        public string FormattableQuery { get; }
        public IReadOnlyList<IQueryArgument> Arguments { get; }
    }
}
