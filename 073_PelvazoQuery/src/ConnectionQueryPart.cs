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
    }
}
