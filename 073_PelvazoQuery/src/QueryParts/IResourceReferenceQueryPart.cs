/*
 * Query part that lists the resources it refers to.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    public interface IResourceReferenceQueryPart : IQueryPart
    {
        IEnumerable<IResourceReference> ResourceReferences { get; }
    }
}
