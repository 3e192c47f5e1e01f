/*
 * Fills in missing date values on tree nodes whose members belong to a time dimension. It picks
 * the nodes that need a date, asks the cube definition for date-populated copies of their members
 * in one batch, then copies each returned DateValue back onto the matching node's member.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    internal class SnapshotTimeMemberFormatter
    {
        IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> _nodes;
        ICubeDefinition _cubeDef;

        public SnapshotTimeMemberFormatter(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> nodes, ICubeDefinition cubeDef)
        {
            _nodes = nodes;
            _cubeDef = cubeDef;
        }

        public void PopulateDateMemberValues()
        {
            // ToList fixes the selection, so the same nodes are used for the lookup and for the
            // write-back. Returning early when the list is empty skips the cube call.
            var datelessTimeLevelNodes = _nodes.Where(NodeMemberRequiresDatePopulation).ToList();
            if (datelessTimeLevelNodes.None()) return;
            var patchedMembers = _cubeDef.DatePopulatedMembers(datelessTimeLevelNodes.Select(n => n.NodeValue.Member));
            // Nodes and returned members are paired by position, so the returned members must keep
            // the order of the input.
            datelessTimeLevelNodes.ForEach2(patchedMembers, (node, member) => node.NodeValue.Member.DateValue = member.DateValue);
        }

        /// <summary>
        /// Calculated, blank, summary or already-dated nodes are skipped. A hierarchy the cube
        /// definition cannot find also yields false.
        /// </summary>
        bool NodeMemberRequiresDatePopulation(NTreeNode<PartialTupleTreeNodeInfo> n)
        {
            if (n.NodeValue.HasMember && !n.NodeValue.Member.IsCalculated && !n.NodeValue.Date.HasValue && !n.NodeValue.IsBlank && !n.NodeValue.IsSummary && n.NodeValue.Member.Hierarchy != null)
            {
                var h = _cubeDef.GetHierarchy(n.NodeValue.Member.Hierarchy);
                if (h != null) return h.IsTimeDimension;
            }
            return false;
        }
    }
}
