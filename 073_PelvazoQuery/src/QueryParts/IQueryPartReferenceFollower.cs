/*
 * Resolves a query part that may be a reference, given the root query parts.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.QueryParts
{
    public interface IQueryPartReferenceFollower
    {
        IQueryPart FollowReference(IQueryPart possibleReferenceQueryPart, IReadOnlyCollection<IQueryPart> rootQueryParts);
    }
}
