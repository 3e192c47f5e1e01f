/*
 * Builds a sequence of summary nodes from resource properties.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IResourcePropertiesSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(ResourceProperties item);
    }
}
