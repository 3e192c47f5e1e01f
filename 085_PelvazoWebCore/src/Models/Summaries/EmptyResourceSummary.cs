/*
 * A summary reference with no content, handled by its own visitor overload.
 */
namespace Pelvazo.Web.Core.Models.Summaries;

public class EmptyResourceSummary : IResourceSummaryReference
{
    public T Accept<T>(IResourceSummaryReferenceVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
