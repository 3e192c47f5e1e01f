/*
 * Builds summary nodes for a resource reference as seen from the resource that holds it.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries
{
    public interface IResourceReferenceSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(ResourceProperties referencingResource, IResourceReference item);
    }
}
