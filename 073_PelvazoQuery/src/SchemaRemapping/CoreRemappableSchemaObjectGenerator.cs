using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Uniques;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.SchemaRemapping
{
    /// <summary>
    /// Helper methods for generating <see cref="IRemappableSchemaObject"/>s by traversing schema parts from <see cref="IQueryPart"/>s.
    /// </summary>
    public static class CoreRemappableSchemaObjectGenerator
    {
        /// <summary>
        /// Gets <see cref="IRemappableSchemaObject"/>s generated from <see cref="ISchemaPart"/>s contained in <see cref="IQueryPart"/>s on the specified <see cref="ConnectionKey"/>.
        /// </summary>
        /// <param name="connectionQueryParts"></param>
        /// <param name="connectionKey">Filters <see cref="IQueryPart"/>s to those on the specified <see cref="ConnectionKey"/></param>
        /// <param name="schemaObjectFactory"></param>
        /// <returns></returns>
        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this IEnumerable<ConnectionQueryPart> connectionQueryParts, ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            // Lazy: the connection filter and the schema-part traversal run only when the result
            // is enumerated, each time it is enumerated.
            return connectionQueryParts.Where(cqp => cqp.ConnectionKey.Equals(connectionKey)).Select(cqp => cqp.QueryPart).GetSchemaObjects(schemaObjectFactory);
        }

        /// <summary>
        /// Gets <see cref="IRemappableSchemaObject"/>s generated from <see cref="ISchemaPart"/>s contained in the specified <see cref="IQueryPart"/>s.
        /// </summary>
        /// <param name="queryParts"></param>
        /// <param name="schemaObjectFactory"></param>
        /// <returns><see cref="IRemappableSchemaObject"/>s generated from <see cref="ISchemaPart"/>s contained in the specified <see cref="IQueryPart"/>s. </returns>
        public static IEnumerable<IRemappableSchemaObject> GetSchemaObjects(this IEnumerable<IQueryPart> queryParts, IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            // Each schema part picks its own factory method through the visitor Accept call, so a
            // new schema part type needs a matching factory member.
            return queryParts.GetSchemaParts().Select(sp => sp.Accept(schemaObjectFactory));
        }

        /// <summary>
        /// Gets the <see cref="ISchemaPart"/>s from the specified <see cref="IQueryPart"/>s.
        /// </summary>
        /// <remarks>Will not recurse on <see cref="ISchemaPart"/>s.</remarks>
        /// <param name="queryParts"></param>
        /// <returns></returns>
        private static IEnumerable<ISchemaPart> GetSchemaParts(this IEnumerable<IQueryPart> queryParts)
        {
            // The traversal selects schema parts, but the recursion predicate still stops at named
            // sets and calculated members. Their contents are therefore not collected here; only
            // the reference to them is.
            return
                QueryPartTraversal.RecurseOnQueryParts(queryParts,
                                                       // Just get the ISchemaParts.
                                                       qp => qp is ISchemaPart,
                                                       traverseProcessQueryPart: null,
                                                       preTraverseProcess: null,
                                                       postTraverseProcess: null,
                                                       // Prevent infinite recursion.
                                                       recursePredicate: QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember).Cast<ISchemaPart>();
        }
    }
}
