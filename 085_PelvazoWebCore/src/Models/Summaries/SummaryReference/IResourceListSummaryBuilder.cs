/*
 * Declares an asynchronous builder that turns a sequence of resources into summary resource nodes.
 * It draws data from the supplied summary resource provider and accepts a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryReference
{
    public interface IResourceListSummaryBuilder
    {
        Task<IEnumerable<IResourceNode>> Build(IEnumerable<Resource> resources, ISummaryResourceProvider resourceProvider,
            CancellationToken cancellationToken);
    }
}
