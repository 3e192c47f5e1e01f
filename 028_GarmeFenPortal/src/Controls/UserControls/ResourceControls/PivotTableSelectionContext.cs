/*
 * Holds what a pivot table needs to answer questions about one header selection: the snapshot,
 * selections, view mode, options, resource and a print-design flag. Its methods look a header up
 * either in the snapshot's trees and visible node lists or in the resource's hidden tuples and
 * members for the header's axis.
 */
using System;
using System.Linq;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Resources;
using Pelvazo.XpressionGrid;
using static Pelvazo.Collections.CollectionExtensions;
using static GarmeFen.Resources.CellSets.SnapshotTreeExtensions;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    internal class PivotTableSelectionContext
    {
        public ResourceControlType ViewMode { get; set; }

        public ICellSetSnapshot Snapshot { get; set; }

        public PivotTableOptions PivotTableOptions { get; set; }

        public CellSetResource ResourceInstance { get; set; }

        public IDataSelections Selections { get; set; }

        public bool IsInPrintDesignMode { get; set; }

        public PivotTableSelectionContext() { }

        public PivotTableSelectionContext(ICellSetSnapshot snapshot, IDataSelections selections, ResourceControlType viewMode, PivotTableOptions pivotTableOptions, CellSetResource resourceInstance, bool isInPrintDesignMode) 
        {
            Snapshot = snapshot;
            ViewMode = viewMode;
            PivotTableOptions = pivotTableOptions;
            ResourceInstance = resourceInstance;
            Selections = selections;
            IsInPrintDesignMode = isInPrintDesignMode;
        }

        public NTreeNode<PartialTupleTreeNodeInfo> FindNode(NodeSelection pivotTableHeader) => Snapshot.FindNode(pivotTableHeader);

        public ExpandableState GetExpandableState(NodeSelection header)
        {
            NTreeNode<PartialTupleTreeNodeInfo> node = FindNode(header);
            return node.NodeValue.ExpandableState;
        }

        public bool IsHiddenNode(NodeSelection header)
        {
            // The same index picks both the query axis and the hidden-tuple list, so both are read
            // for the header's own axis.
            int axisIndex = (int) header.Tree.GetAxisIndex();
            // A tuple counts as hidden only when its axis leaves subtotals out; with subtotals on,
            // this returns false even if the tuple is listed.
            return !ResourceInstance.Query.Axes[axisIndex].IncludeSubtotals && ResourceInstance.HiddenTuples[axisIndex].Contains(header.Address.Tuple);
        }

        public bool IsHiddenMember(NodeSelection header)
        {
            int axisIndex = (int) header.Tree.GetAxisIndex();
            // The duplicate marker is stripped first, so a repeated member still matches its
            // hidden entry by unique name.
            string headerMemberUniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(header.NodeMember.UniqueName);
            return ResourceInstance.HiddenMembers[axisIndex].Any(m => m.UniqueName == headerMemberUniqueName);
        }

        /// <summary>
        /// Uses the visible column nodes for the column tree and the visible row nodes otherwise,
        /// returning the position of the first node whose tuple equals the header's; nodes without
        /// a value are skipped.
        /// </summary>
        public int GetMaxRowOrColumnIndex(NodeSelection header) => (header.Tree == SnapshotTree.Columns ? Snapshot.VisibleColumnNodes : Snapshot.VisibleRowNodes).IndexOf(n => n.NodeValue != null && n.NodeValue.Address.Tuple.Equals(header.Address.Tuple));
    }
}
