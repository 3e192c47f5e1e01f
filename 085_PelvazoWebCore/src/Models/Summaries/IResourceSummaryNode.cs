/*
 * Pairs one resource's details with its summary nodes.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IResourceSummaryNode
    {
        IResourceDetails ResourceDetails { get; }

        IEnumerable<ISummaryNode> SummaryNodes { get; }
    }
}
