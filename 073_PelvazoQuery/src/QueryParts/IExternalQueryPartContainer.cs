/*
 * Query part that wraps an external resource and gives its localized type name.
 */
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    public interface IExternalQueryPartContainer : IQueryPart
    {
        string LocalizedResourceTypeName { get; }
        IResourceReference ExternalResource { get; }
    }
}
