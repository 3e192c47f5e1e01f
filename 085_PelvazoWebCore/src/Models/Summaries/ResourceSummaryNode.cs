/*
 * Pairs a resource's details with its summary nodes. Both values are set only by the constructor
 * and stored as given; the node sequence is not copied.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class ResourceSummaryNode : IResourceSummaryNode
    {
        public ResourceSummaryNode(IResourceDetails resourceDetails, IEnumerable<ISummaryNode> summaryNodes)
        {
            ResourceDetails = resourceDetails;
            SummaryNodes = summaryNodes;
        }

        public IResourceDetails ResourceDetails { get; private set; }
        public IEnumerable<ISummaryNode> SummaryNodes { get; private set; }
    }
}
