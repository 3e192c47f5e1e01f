/*
 * Converts comparison nodes into summary nodes for the given difference type, diff or conflict.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    public interface IComparisonToSummaryTranslator
    {
        IReadOnlyCollection<ISummaryNode> ConvertToSummary(IEnumerable<IComparisonNode> comparisons, DifferenceType differenceType);
    }
}
