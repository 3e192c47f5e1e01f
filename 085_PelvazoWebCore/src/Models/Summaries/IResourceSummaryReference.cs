/*
 * Accepts a visitor and returns the visitor's result type T.
 */
namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IResourceSummaryReference
    {
        T Accept<T>(IResourceSummaryReferenceVisitor<T> visitor);
    }
}
