/*
 * Asynchronously builds the summary node for a resource, reading related resources through the
 * given provider and taking a cancellation token.
 */
using Pelvazo.Attributes;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries {
    [RegisterAllImplementations]
    public interface IAsyncResourceSummaryBuilder
    {
        Task<IResourceNode> Build(Resource resource, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken);
    }
}
