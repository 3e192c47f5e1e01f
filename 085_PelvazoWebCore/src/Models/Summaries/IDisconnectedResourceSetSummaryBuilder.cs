/*
 * Asynchronously builds a resource summary node from a disconnected resource set summary, with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IDisconnectedResourceSetSummaryBuilder
    {
        Task<IResourceSummaryNode> BuildSummary(IDisconnectedResourceSetSummary export, CancellationToken cancellationToken);
    }
}
