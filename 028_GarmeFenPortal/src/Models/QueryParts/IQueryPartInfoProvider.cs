/*
 * Supplies a caption and an icon class for each query part, plus a ResourceProperties value for
 * summary builders.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Models.QueryParts
{
    public interface IQueryPartInfoProvider
    {
        string GetCaption(IQueryPart queryPart);
        string GetIconClass(IQueryPart queryPart);
        ResourceProperties ResourceProperties { get; }
    }
}
