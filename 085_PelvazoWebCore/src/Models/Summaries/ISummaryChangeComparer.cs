/*
 * Compares a previous and a next set of change comparison nodes, given a version count, into one
 * set.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    public interface ISummaryChangeComparer
    {
        IReadOnlyCollection<IComparisonNode> CompareChanges(
            IReadOnlyCollection<IComparisonNode> previousChanges,
            IReadOnlyCollection<IComparisonNode> nextChanges,
            int versionCount);
    }
}
