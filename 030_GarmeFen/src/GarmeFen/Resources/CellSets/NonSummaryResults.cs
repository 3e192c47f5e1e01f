/*
 * Wraps another ICellSetResults and hides its summary parts. Both trees are rebuilt on every
 * MajorTree or MinorTree read, and Cells is refiltered on every read. The filtered Cells drops any
 * cell whose major or minor tuple holds an overall-summary member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.XpressionGrid;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets
{
    public class NonSummaryResults : ICellSetResults
    {
        private readonly ICellSetResults _baseResults;

        public NonSummaryResults(ICellSetResults baseResults)
        {
            _baseResults = baseResults ?? throw new ArgumentNullException("baseResults");
        }

        public ICellSetTree MajorTree => FilterTree(_baseResults.MajorTree);
        public ICellSetTree MinorTree => FilterTree(_baseResults.MinorTree);

        private static ICellSetTree FilterTree(ICellSetTree tree)
        {
            return new CellSetTree(FilterNodes(tree.RootNodes));
        }

        private static IEnumerable<ICellSetNode> FilterNodes(IEnumerable<ICellSetNode> nodes)
        {
            // Each kept node is wrapped together with FilterNodes itself, so the wrapper is handed
            // the same filtering rule.
            return FilterOutSummaryNodesWithSiblings(nodes).Select(n => new FilteredCellSetNode(n, FilterNodes));
        }

        private static IEnumerable<ICellSetNode> FilterOutSummaryNodesWithSiblings(IEnumerable<ICellSetNode> nodes)
        {
            // Summary nodes are removed only when IsSingular is false for the sibling set;
            // otherwise the set passes through unchanged, summary nodes included.
            return !nodes.IsSingular() ? nodes.Where(n => !n.IsSummary) : nodes;
        }

        public IReadOnlyList<IAddressedCell> Cells => _baseResults.Cells.Where(CellHasNonSummaryMembers).ToArray();

        private static bool CellHasNonSummaryMembers(IAddressedCell cell)
        {
            // Checks both tuples together, so a single overall-summary member on either axis drops
            // the cell.
            return cell.MajorTuple.Members.Concat(cell.MinorTuple.Members)
                .None(member => QueryPart.IsOverallSummaryUniqueName(member.UniqueName));
        }
    }
}
