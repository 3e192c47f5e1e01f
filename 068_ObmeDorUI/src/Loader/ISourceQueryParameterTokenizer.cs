/*
 * Turns a source query and its parameter list into a TokenizedQuery.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.UI.Loader
{
    public interface ISourceQueryParameterTokenizer
    {
        TokenizedQuery GetTokenizedQuery(string query, IReadOnlyList<IParameter> parameters);
    }
}
