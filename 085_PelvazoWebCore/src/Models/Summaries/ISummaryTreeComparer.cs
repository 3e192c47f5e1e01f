/*
 * Builds comparison trees from two summary node lists, either as a difference tree or as a
 * conflict tree; both take the same from and to inputs.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    public interface ISummaryTreeComparer
    {
        IReadOnlyCollection<IComparisonNode> BuildDifferenceTree(
            IEnumerable<ISummaryNode> fromItems,
            IEnumerable<ISummaryNode> toItems);        

        IReadOnlyCollection<IComparisonNode> BuildConflictTree(
            IEnumerable<ISummaryNode> fromItems,
            IEnumerable<ISummaryNode> toItems);    
    }
}
