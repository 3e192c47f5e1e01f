/*
 * Summary model marked as used in TypeScript: a title, details for the from and to resources, and
 * the summary nodes.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    [UsedInTypeScript]
    public interface IResourceSummaryModel {
        string Title { get; }
        IResourceDetails FromResourceDetails { get; }
        IResourceDetails ToResourceDetails { get; }
        IEnumerable<ISummaryNode> SummaryNodes { get; }
    }
}
