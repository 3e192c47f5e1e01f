using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Finds the query's parameters: the typed template instances with fields the resource hands
    /// to the user (ResourceTemplateFields), anywhere in the given parts. Written from its callers
    /// (030's MdxQuery and RenderableQueryParameterFinder, 028's PlaceholderHelper).
    /// </summary>
    public static class QueryParameterFinder
    {
        public static IEnumerable<TypedTemplateInstance> FindParameterizedTemplateInstances(this IEnumerable<IQueryPart> queryParts) =>
            queryParts.RecurseOnQueryParts(qp => qp is TypedTemplateInstance t && t.ResourceTemplateFields.Any())
                .Cast<TypedTemplateInstance>()
                .ToList();
    }
}
