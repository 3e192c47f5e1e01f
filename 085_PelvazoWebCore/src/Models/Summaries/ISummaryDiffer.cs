/*
 * Diffs summary node lists two ways: a difference summary from one list to another, and a conflict
 * summary across base, previous, updated and final lists.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    public interface ISummaryDiffer
    {
        IEnumerable<ISummaryNode> DifferenceSummary(
            IEnumerable<ISummaryNode> fromItems,
            IEnumerable<ISummaryNode> toItems);

        IEnumerable<ISummaryNode> ConflictSummary(
            IReadOnlyCollection<ISummaryNode> baseItems,
            IReadOnlyCollection<ISummaryNode> previousItems,
            IReadOnlyCollection<ISummaryNode> updatedItems,
            IReadOnlyCollection<ISummaryNode> finalItems);
    }
}
