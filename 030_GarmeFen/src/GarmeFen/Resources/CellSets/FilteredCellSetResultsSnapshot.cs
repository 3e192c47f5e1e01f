/*
 * Combines two sources behind one snapshot interface. The trees and cells come from the filtered
 * results, while metadata, hierarchies, visible nodes, size and every lookup method are forwarded
 * to the wrapped snapshot. Neither source is modified.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// Represents the results from a snapshot but with the rows/columns of a filtered cell set.
    /// </summary>
    public class FilteredCellSetResultsSnapshot : ICellSetSnapshot, ICellSetResults
    {
        private readonly ICellSetSnapshot _snapshot;
        private readonly ICellSetResults _filteredResults;

        public FilteredCellSetResultsSnapshot(ICellSetSnapshot snapshot, ICellSetResults filteredResults)
        {
            // Both sources are required, and null for either throws at construction.
            _snapshot = snapshot ?? throw new ArgumentNullException(nameof(snapshot));
            _filteredResults = filteredResults ?? throw new ArgumentNullException(nameof(filteredResults));
        }

        #region ICellSetSnapshot map

        #region Metadata

        public string ResourceName => _snapshot.ResourceName;

        public AxisIndex MajorAxis => _snapshot.MajorAxis;
        public AxisIndex MinorAxis => _snapshot.MinorAxis;

        #endregion

        #region CellSetTree results

        /// <summary>
        /// Only the two trees and Cells reflect the filtering.
        /// </summary>
        public ICellSetTree MajorTree => _filteredResults.MajorTree;
        public ICellSetTree MinorTree => _filteredResults.MinorTree;

        /// <summary>
        /// These come from the unfiltered snapshot, so they can differ from the filtered trees.
        /// </summary>
        public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> RowHierarchies => _snapshot.RowHierarchies;
        public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleColumnNodes => _snapshot.VisibleColumnNodes;
        public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleRowNodes => _snapshot.VisibleRowNodes;

        /// <summary>
        /// Reports the wrapped snapshot's size, not a size derived from the filtered results.
        /// </summary>
        public Size FullCellSetSize => _snapshot.FullCellSetSize;

        public IReadOnlyList<IAddressedCell> Cells => _filteredResults.Cells;

        #endregion

        #region Functions

        public string GetHierarchyCaption(string hierarchyUniqueName)
        {
            return _snapshot.GetHierarchyCaption(hierarchyUniqueName);
        }

        /// <summary>
        /// Answers from the wrapped snapshot, so the lookup is not limited to the filtered Cells.
        /// </summary>
        public IFormattedCell CellByMajorMinor(IPelvazoTuple majorTuple, IPelvazoTuple minorTuple)
        {
            return _snapshot.CellByMajorMinor(majorTuple, minorTuple);
        }

        public IPelvazoTuple GetTuple(TupleHash tupleHash)
        {
            return _snapshot.GetTuple(tupleHash);
        }

        /// <summary>
        /// Node and cell lookups search the wrapped snapshot rather than the filtered trees.
        /// </summary>
        public NodeSelection FindNode(NodeAddressHash nodeHash)
        {
            return _snapshot.FindNode(nodeHash);
        }

        public NTreeNode<PartialTupleTreeNodeInfo> FindNode(NodeSelection nodeSelection)
        {
            return _snapshot.FindNode(nodeSelection);
        }

        public CellSelection FindCell(NodeAddressHash nodeHash1, NodeAddressHash nodeHash2)
        {
            return _snapshot.FindCell(nodeHash1, nodeHash2);
        }

        public IPelvazoMember GetMember(NodeMemberHash memberHash)
        {
            return _snapshot.GetMember(memberHash);
        }

        #endregion

        #endregion
    }
}
