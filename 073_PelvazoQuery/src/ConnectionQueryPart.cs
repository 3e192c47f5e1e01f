using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query
{
    /// <summary>
    /// A top-level query part together with the key of the connection it is queried on.
    /// </summary>
    public class ConnectionQueryPart
    {
        public ConnectionQueryPart(ConnectionKey connectionKey, IQueryPart queryPart)
        {
            ConnectionKey = connectionKey;
            QueryPart = queryPart;
        }

        public ConnectionKey ConnectionKey { get; }

        public IQueryPart QueryPart { get; }

        /// <summary>Each of the query parts on the same connection (the form 030's resources build their lists in).</summary>
        public static IEnumerable<ConnectionQueryPart> CreateMany(ConnectionKey connectionKey, IEnumerable<IQueryPart> queryParts) =>
            queryParts.Select(queryPart => new ConnectionQueryPart(connectionKey, queryPart));
    }
}
