using System.Linq;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// The rest of SubtotalSummaryExpressionGenerator that its members call and no file held:
    /// a hierarchy is the nadir (lowest point) of a chain of attribute-related hierarchies on the
    /// axis when a related hierarchy precedes it and no related one follows it.
    /// </summary>
    public partial class SubtotalSummaryExpressionGenerator
    {
        private bool IsNadirForAnyConflictingChainsInAxis(string hierarchy) =>
            PrecedingRelatedHierarchies(hierarchy).Any() &&
            IsCurrentHierarchyLastOfChainGroupOnAxis(hierarchy, _axis.Dimensionality.ToList());
    }
}
