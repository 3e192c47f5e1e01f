/*
 * Wraps a resource and its summary nodes into one resource node.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IResourceNodeFactory
    {
        ResourceNode Create(Resource resource, IEnumerable<ISummaryNode> summaryNodes);
    }
}
