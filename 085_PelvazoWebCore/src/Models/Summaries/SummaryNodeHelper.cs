using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    /// <summary>
    /// Summary nodes shared by the resource summary builders.
    /// </summary>
    public static class SummaryNodeHelper
    {
        /// <summary>
        /// The resource's notes as a "Design Notes" category; nothing when it has none.
        /// </summary>
        public static IEnumerable<ISummaryNode> DesignNotes(this Resource resource)
        {
            if (!string.IsNullOrWhiteSpace(resource.Notes))
                yield return new CategoryNode(WebCoreText.Label_DesignNotes, new StringNode(resource.Notes));
        }
    }
}
