/*
 * Asynchronously builds a resource summary node from a persisted resource summary.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IPersistedResourceSummaryBuilder
    {
        Task<IResourceSummaryNode> BuildSummary(PersistedResourceSummary summaryResource, CancellationToken cancellationToken);
    }
}
