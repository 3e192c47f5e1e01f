using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryReference
{
    /// <summary>
    /// One resource node per resource, in the given order, each built by the container's resource
    /// summary builder (the builder registered for its type) against the supplied provider, which
    /// resolves the children and references of the list (an export's or a solution's resources).
    /// Written from its callers, DisconnectedResourceSetSummaryBuilder and the solution summary.
    /// </summary>
    public class ResourceListSummaryBuilder : IResourceListSummaryBuilder
    {
        private readonly IAsyncResourceSummaryBuilder _resourceSummaryBuilder;

        public ResourceListSummaryBuilder(IAsyncResourceSummaryBuilder resourceSummaryBuilder)
        {
            _resourceSummaryBuilder = resourceSummaryBuilder;
        }

        public async Task<IEnumerable<IResourceNode>> Build(IEnumerable<Resource> resources, ISummaryResourceProvider resourceProvider,
            CancellationToken cancellationToken)
        {
            var nodes = new List<IResourceNode>();
            foreach (var resource in resources)
            {
                cancellationToken.ThrowIfCancellationRequested();
                nodes.Add(await _resourceSummaryBuilder.Build(resource, resourceProvider, cancellationToken).ConfigureAwait(false));
            }
            return nodes;
        }
    }
}
