/*
 * Visitor overloads for empty, persisted and disconnected resource set summary references, each
 * returning T.
 */
namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IResourceSummaryReferenceVisitor<T>
    {
        T Visit(EmptyResourceSummary summaryReference);

        T Visit(PersistedResourceSummary summaryReference);

        T Visit(IDisconnectedResourceSetSummary summaryReference);
    }
}
