using System.Collections.Generic;
using System.Linq;
using Pelvazo.Mdx.MdxClass;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// The rest of SubtotalDomGenerator that CellSetDomGenerator calls and no file held, written
    /// from the members beside it: each shown hierarchy's subtotal member is declared in WITH, the
    /// axis is rebuilt as detail parts and summary sets (GenerateResultSet), the expand/collapse
    /// filters and the axis's reference templates but its null filter are applied, and the
    /// outer-most hierarchy's summary (the grand total) is appended last.
    /// </summary>
    public partial class SubtotalDomGenerator
    {
        public IMdxObject ApplyAxisSubtotals()
        {
            foreach (var hierarchy in SubtotalHierarchies(_axis.Dimensionality))
                GenerateSubtotalMember(hierarchy);

            IMdxObject resultSet = GenerateResultSet(new Queue<string>(_axis.Dimensionality), true);
            resultSet = ApplyReferenceTemplatesExceptAxisNullFilter(ApplyExpandCollapseFilters(resultSet));
            return AppendOuterMostHierarchyPostFilteringForPerformance(resultSet);
        }

        /// <summary>
        /// A hierarchy's summary row: its subtotal member with those of the hierarchies inside it
        /// ([Measures] is crossed in by GetSummarySet).
        /// </summary>
        private Tuple GetSummaryTuple(string hierarchy)
        {
            var tuple = new Tuple();
            foreach (var inner in SubtotalHierarchies(_axis.Dimensionality.SkipWhile(h => h != hierarchy)))
                tuple.Member(BuildSubtotalMemberUniqueName(inner));
            return tuple;
        }

        private IEnumerable<string> SubtotalHierarchies(IEnumerable<string> hierarchies) =>
            hierarchies.Where(h => h != "[Measures]" && !SubTotalHelper.IsSuppressedHierarchy(h, _axis));
    }
}
