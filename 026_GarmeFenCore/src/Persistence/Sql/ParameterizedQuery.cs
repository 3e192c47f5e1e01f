using System.Collections.Generic;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// A query text run on a data context with positional parameter values ({0}, {1}, ...), giving rows of type T.
    /// </summary>
    public class ParameterizedQuery<T>
    {
        private readonly PelvazoDBDataContext _context;

        public ParameterizedQuery(PelvazoDBDataContext context, string queryText)
        {
            _context = context;
            QueryText = queryText;
        }

        public string QueryText { get; }

        public IEnumerable<T> Execute(params object[] parameters) => _context.ExecuteQuery<T>(QueryText, parameters);
    }
}
