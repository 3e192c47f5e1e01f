/*
 * Extension helpers over query part containers whose top-level query parts are each paired with
 * the key of the connection they run on. They filter, flatten and group those pairs.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query
{
    public static class QueryPartContainerExtensions
    {
        public static void PopulateQueryPartDimensionality(this IQueryPartContainer queryPartContainer, IDimensionalityCalculator dimensionalityCalculator, ICubeConnectionInfo connection)
        {
            // Only parts whose key equals connection.Key() go to the calculator. For example, with
            // parts keyed A, A and B and a connection keyed A, the calculator runs twice.
            foreach (var queryPart in queryPartContainer.ConnectionKeyedTopLevelQueryParts
                .Where(qp => qp.ConnectionKey.Equals(connection.Key()))
                .QueryParts())
            {
                dimensionalityCalculator.CalculateDimensionality(queryPart, connection);
            }
        }

        public static IEnumerable<IQueryPart> TopLevelQueryParts(this IQueryPartContainer queryPartContainer)
        {
            return queryPartContainer.ConnectionKeyedTopLevelQueryParts.QueryParts();
        }

        public static IEnumerable<IQueryPart> QueryParts(this IEnumerable<ConnectionQueryPart> connectionQueryParts)
        {
            return connectionQueryParts.Select(qp => qp.QueryPart);
        }

        public static ILookup<ConnectionKey, ConnectionQueryPart> GroupByConnection(this IEnumerable<ConnectionQueryPart> connectionQueryParts)
        {
            // Looking up a key that has no parts yields an empty sequence, not an error.
            return connectionQueryParts.ToLookup(qp => qp.ConnectionKey);
        }

        public static IEnumerable<ConnectionQueryPart> GetAllRootQueryPartsByConnection(this IEnumerable<GarmeFen.Core.Resources.Resource> resources)
        {
            // Resources that are not query part containers are skipped. The pairs of all the
            // others are flattened in resource order.
            return
                from qpc in resources.OfType<IQueryPartContainer>()
                from connectionQueryPart in qpc.ConnectionKeyedTopLevelQueryParts
                select connectionQueryPart;
        }
    }
}
