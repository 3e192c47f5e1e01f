/*
 * Fills in display data on a cell-set snapshot in place: captions and expand, collapse, summary
 * and sort flags on axis tree nodes, captions on row-hierarchy nodes, and a number format for each
 * cell. The full pass runs in a fixed order: axes, then row hierarchies, then cells. The cell pass
 * can also be run on its own. Caption rules live in a shared abstract node formatter, and each
 * subclass adds where renames and cube captions come from. The snapshot, its resource instance and
 * the cube definition are the state all steps read and write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using Pelvazo.CubeModel;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// Each instance wraps one snapshot. It is only created through the two static entry points and
    /// is used for a single pass.
    /// </summary>
    public class CellSetSnapshotFormatter
    {
        private readonly CellSetSnapshot _snapshot;

        private CellSetSnapshotFormatter(CellSetSnapshot snapshotToFormat)
        {
            _snapshot = snapshotToFormat;
        }

        /// <summary>
        /// Runs the full pass. Axis node formatting comes before cell formatting, so node info is
        /// already updated when cells are formatted.
        /// </summary>
        public static void Format(CellSetSnapshot snapshotToFormat)
        {
            new CellSetSnapshotFormatter(snapshotToFormat).Format();
        }

        /// <summary>
        /// Recomputes only cell number formats, leaving captions and node flags as they are.
        /// </summary>
        public static void FormatCells(CellSetSnapshot snapshotToFormat)
        {
            new CellSetSnapshotFormatter(snapshotToFormat).FormatCells();
        }

        private void Format()
        {
            FormatAxes();
            FormatRowHierarchies();
            FormatCells();
        }

        /// <summary>
        /// Handles at most the first two trees, and skips a missing one. A snapshot with a single
        /// tree therefore formats just that axis.
        /// </summary>
        private void FormatAxes()
        {
            for (var i = 0; i < 2; ++i)
            {
                var tree = _snapshot.Trees.ElementAtOrDefault(i);

                if (tree == null)
                {
                    continue;
                }

                // Pre-order places each parent before its children. Ancestors get their
                // SummaryType before descendants, which NodeIsChildOfSummaryTypedNode reads.
                var nodes = tree.PreOrder.Where(n => n.HasMember()).ToList();

                // Date member values are filled for the whole node list before any caption is
                // built.
                new SnapshotTimeMemberFormatter(nodes, _snapshot.ResourceInstance.CubeDef).PopulateDateMemberValues();

                foreach (var node in nodes)
                {
                    CreateAxisNodeFormatter(i, node).Format();
                }
            }
        }

        /// <summary>
        /// Analysis resources get the subclass that also sets ExpansionSuppressed; other resource
        /// types get the plain axis formatter.
        /// </summary>
        private AxisNodeFormatter CreateAxisNodeFormatter(int axisIndex, NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (_snapshot.ResourceInstance is Analysis)
            {
                return new AnalysisAxisNodeFormatter(node, _snapshot, axisIndex, CubeDef,
                    PersistenceSettings.Manager);
            }

            return new AxisNodeFormatter(node, _snapshot, axisIndex, CubeDef, PersistenceSettings.Manager);
        }

        private ICubeDefinition _cubeDef = null;

        /// <summary>
        /// The cube definition is read from the resource once and then cached for this formatter.
        /// </summary>
        private ICubeDefinition CubeDef => _cubeDef ?? (_cubeDef = _snapshot.ResourceInstance.CubeDef);

        private void FormatRowHierarchies()
        {
            foreach (var node in _snapshot.RowHierarchies)
            {
                new HierarchyNodeFormatter(node, _snapshot, CubeDef).Format();
            }
        }

        /// <summary>
        /// Each leaf on one axis picks a format and applies it to every cell it meets on the other
        /// axis. Axis 0 runs first and axis 1 second, so where an axis 1 leaf yields a format,
        /// FormatCell is called for those cells after the axis 0 call.
        /// </summary>
        private void FormatCells()
        {
            for (var axisIndex = 0; axisIndex < 2; axisIndex++)
            {
                var sourceAxis = _snapshot.Trees.ElementAt(axisIndex);

                // Clears NumberFormat on the axis's node values, starting from the first node that
                // has a value. Both before and after the leaf loop, these node-level formats are
                // reset.
                sourceAxis.PreOrder.SkipWhile(n => n.NodeValue == null).ToList()
                    .ForEach(n => { n.NodeValue.NumberFormat = null; });

                foreach (var sourceAxisNode in sourceAxis.LeafNodesOnly)
                {
                    // Lookup order for a leaf on axis 0: existing formatting, then the resource
                    // default, then the calculated member's format, then a new NumberFormat. A
                    // non-null resource default therefore beats a calculated member's own format
                    // on that axis.
                    var numberFormatting = _snapshot.ResourceInstance.FindExistingNumberFormatting(sourceAxisNode);

                    if (numberFormatting == null && axisIndex == 0) // first axis
                    {
                        numberFormatting = _snapshot.ResourceInstance.DefaultNumberFormat; // first attempt
                    }

                    // On axis 1 there is no default step, and a calculated member format of
                    // Unknown type is discarded. For example, a plain cube member leaf on axis 1
                    // with no existing formatting ends with null, and its cells are left alone.
                    if (numberFormatting == null)
                    {
                        numberFormatting = CalculatedMemberFormat(sourceAxisNode,
                            ignoreCubeFormat: axisIndex != 0); // attempt for calculated members
                    }

                    // After this step every leaf on axis 0 has a non-null format.
                    if (numberFormatting == null && axisIndex == 0)
                    {
                        numberFormatting = new NumberFormat(); // default fallback
                    }

                    if (numberFormatting != null)
                    {
                        var sourceAxisCounterpoint = _snapshot.Trees.ElementAt(1 - axisIndex);
                        // Only a format with no display units gets them inferred from the cell
                        // values along the other axis. An explicit unit is kept as it is.
                        if (numberFormatting.DisplayUnits == DisplayUnitType.None)
                        {
                            numberFormatting = DetermineDisplayUnits(numberFormatting, sourceAxisNode,
                                sourceAxisCounterpoint);
                        }

                        foreach (var node in sourceAxisCounterpoint.LeafNodesOnly)
                        {
                            _snapshot.FormatCell(sourceAxisNode, node, numberFormatting);
                        }
                    }
                }
                sourceAxis.PreOrder.SkipWhile(n => n.NodeValue == null).ToList()
                    .ForEach(n => { n.NodeValue.NumberFormat = null; });
            }
        }

        /// <summary>
        /// Returns the format of the calculated member behind the node, or null if the node has no
        /// member or the member is not a calculated member instance.
        /// </summary>
        private static NumberFormat CalculatedMemberFormat(
            NTreeNode<PartialTupleTreeNodeInfo> node, bool ignoreCubeFormat)
        {
            var info = node.NodeValue;

            if (info != null && info.HasMember)
            {
                var qm = info.Member as PelvazoCalculatedMemberInstanceMember;

                if (qm?.CalculatedMember?.ResourceForRead is Pelvazo.Query.QueryParts.PelvazoCalculatedMember calcMember)
                {
                    var format = calcMember.NumberFormat;

                    // With ignoreCubeFormat false, as on axis 0, even an Unknown-type format is
                    // returned. With it true, only a format of known type is returned.
                    if (format.FormatType != NumberFormatType.Unknown || !ignoreCubeFormat)
                    {
                        return format;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Picks display units from the size of this node's raw values across every leaf of the
        /// other axis. A copy of the format is returned with those units set.
        /// </summary>
        private NumberFormat DetermineDisplayUnits(
            NumberFormat format,
            NTreeNode<PartialTupleTreeNodeInfo> node,
            NTree<PartialTupleTreeNodeInfo> otherAxis)
        {
            // Values that FormattedNumberFactory does not count as real numbers are dropped before
            // the cast to double. If every cell is non-numeric or null, the array is empty.
            var nodes = otherAxis.LeafNodesOnly
                .Select(otherAxisNode => _snapshot.RawCell(node, otherAxisNode)?.Value)
                .Where(FormattedNumberFactory.IsRealNumber)
                .Cast<double>()
                .ToArray();

            var maxDisplayUnits = DisplayUnitType.None;

            if (nodes.Any())
            {
                // Averages absolute values, so signs do not cancel. For example, 10, -30 and a
                // text cell give an average of 20.
                var average = nodes.Average(value => Math.Abs(value));

                // Excludes None and Auto, keeps the units whose underlying integer is below the
                // average, and takes the last of them. Enum.GetValues lists values in order of
                // their underlying value, so this is the largest such unit. If none qualify, the
                // result is None.
                maxDisplayUnits = Enum.GetValues(typeof(DisplayUnitType))
                    .Cast<DisplayUnitType>()
                    .Except(new[] { DisplayUnitType.None, DisplayUnitType.Auto })
                    .Where(unit => (int)unit < average)
                    .DefaultIfEmpty(DisplayUnitType.None)
                    .Last();
            }

            // Sets the units on a copy rather than on the given format. The given format may be
            // the resource default that other leaves also receive.
            var result = (NumberFormat)format.Clone();

            result.DisplayUnits = maxDisplayUnits;

            return result;
        }

        /// <summary>
        /// Base for node formatters. Subclasses supply the cube caption and the rename entry; the
        /// base combines them into the node caption.
        /// </summary>
        internal abstract class NodeFormatter
        {
            protected Pelvazo.Query.CubeModel.ICubeDefinition CubeDefinition { get; }

            protected NTreeNode<PartialTupleTreeNodeInfo> Node { get; }

            protected PartialTupleTreeNodeInfo NodeInfo => Node.NodeValue;

            protected IPelvazoMember NodeMember => NodeInfo.Member;

            protected CellSetSnapshot Snapshot { get; set; }

            protected CellSetResource ResourceInstance { get; }

            protected NodeFormatter(NTreeNode<PartialTupleTreeNodeInfo> nodeToFormat, CellSetSnapshot sourceSnapshot,
                Pelvazo.Query.CubeModel.ICubeDefinition cubeDefinition)
            {
                Node = nodeToFormat;
                Snapshot = sourceSnapshot;
                ResourceInstance = Snapshot.ResourceInstance;
                CubeDefinition = cubeDefinition;
            }

            public virtual void Format()
            {
                NodeInfo.Caption = DetermineNodeCaption();
            }

            /// <summary>
            /// Priority order: a rename wins; otherwise configured member properties for the node's
            /// level; otherwise the cube-definition caption, falling back to the member's own
            /// caption.
            /// </summary>
            protected virtual string DetermineNodeCaption()
            {
                var result = CaptionFromCubeDef() ?? NodeMember.Caption;

                if (CaptionFromRename != null)
                {
                    result = CaptionFromRename?.Value;
                }
                else if (NodeLevel is IPelvazoLevel pelvazoLevel
                    && ResourceInstance.PivotTableAppearance.MemberProperties
                    .Any(mp => mp.LevelUniqueName == pelvazoLevel.UniqueName))
                {
                    // Caption becomes the level's configured property values in configuration
                    // order, joined by ", ". A missing property counts as empty, so properties
                    // Color=Red and an absent Size give "Red, ".
                    result = ResourceInstance.PivotTableAppearance.MemberProperties
                        .Where(mp => mp.LevelUniqueName == pelvazoLevel.UniqueName)
                        .Select(mp => mp.PropertyName)
                        .ToList()
                        .Select(p =>
                        {
                            return NodeMember.Properties.Get(p) ?? string.Empty;
                        })
                        .Join(", ");
                }

                return result;
            }

            /// <summary>
            /// Resolves the level from the cube definition by the member's hierarchy and level
            /// number. Its unique name is the key for both member-property captions and level
            /// expansions.
            /// </summary>
            protected IPelvazoLevel NodeLevel => CubeDefinition.GetLevel(NodeMember.Hierarchy, NodeMember.LNum);

            protected abstract string CaptionFromCubeDef();

            protected abstract LocalizableString CaptionFromRename { get; }
        }

        /// <summary>
        /// Formats row-hierarchy nodes. Renames are keyed by the hierarchy key of the node member's
        /// hierarchy.
        /// </summary>
        private class HierarchyNodeFormatter : NodeFormatter
        {
            public HierarchyNodeFormatter(NTreeNode<PartialTupleTreeNodeInfo> nodeToFormat, CellSetSnapshot sourceSnapshot,
                Pelvazo.Query.CubeModel.ICubeDefinition cubeDefinition)
                : base(nodeToFormat, sourceSnapshot, cubeDefinition)
            {
            }

            protected override LocalizableString CaptionFromRename =>
                ResourceInstance.HierarchyRenames[PelvazoHierarchy.Key(NodeMember.Hierarchy)];

            /// <summary>
            /// Looks up a hierarchy in the cube definition using the node member's unique name. A
            /// miss yields null, so the member caption is used instead.
            /// </summary>
            protected override string CaptionFromCubeDef()
            {
                return CubeDefinition.GetHierarchy(NodeMember.UniqueName)?.Caption;
            }
        }

        /// <summary>
        /// Formats one node on a query axis. The axis index selects the query axis, and the
        /// expansion and collapse lists used in every state check.
        /// </summary>
        internal class AxisNodeFormatter : NodeFormatter
        {
            private readonly int _axisIndex;
            private readonly IResourceProvider _resourceProvider;
            private readonly Axis _axis;

            public AxisNodeFormatter(NTreeNode<PartialTupleTreeNodeInfo> nodeToFormat, CellSetSnapshot sourceSnapshot,
                int sourceAxisIndex, Pelvazo.Query.CubeModel.ICubeDefinition cubeDefinition, IResourceProvider resourceProvider)
                : base(nodeToFormat, sourceSnapshot, cubeDefinition)
            {
                _axisIndex = sourceAxisIndex;
                _resourceProvider = resourceProvider;
                _axis = ResourceInstance.Query.Axes[_axisIndex];
            }

            /// <summary>
            /// First ancestor in Parents() order that has a member, is not a summary and belongs to
            /// a different hierarchy. Summary expand and collapse entries are matched against this
            /// ancestor's tuple, not the summary node's own tuple.
            /// </summary>
            private NTreeNode<PartialTupleTreeNodeInfo> NonSummaryNodeFromPriorHierarchy => Node
                .Parents()
                .FirstOrDefault(p =>
                    p.HasMember() &&
                    !p.NodeValue.IsSummary &&
                    p.NodeValue.Member.Hierarchy != NodeMember.Hierarchy);

            /// <summary>
            /// Caption first, then the flags. Every flag is recomputed from the resource state on
            /// each call.
            /// </summary>
            public override void Format()
            {
                base.Format();

                NodeInfo.ExpandableState = ExpandableCollapsibleState;
                NodeInfo.IsExpandedOrCollapsed = NodeHasBeenExpandedOrCollapsed;
                NodeInfo.SummaryType = NodeSummaryType;
                NodeInfo.IsSortable = NodeIsSortable;
            }

            /// <summary>
            /// A collapsed summary node shows a single space instead of any caption or rename.
            /// </summary>
            protected override string DetermineNodeCaption()
            {
                if (NodeIsCollapsedSummary)
                {
                    return " ";
                }

                return base.DetermineNodeCaption();
            }


            /// <summary>
            /// Checks run in priority order, and the first match wins. The snapshot-wide switch
            /// comes first, then explicit collapse and expansion, then calculated member insert and
            /// remove, then cube children, then subtotal summaries.
            /// </summary>
            protected ExpandableState ExpandableCollapsibleState
            {
                get
                {
                    if (!Snapshot.IsExpandable)
                    {
                        return ExpandableState.NoExpand;
                    }

                    // An explicit collapse is tested before an explicit expansion, so a member
                    // found in both lists is reported as Expandable.
                    if (NodeIsExplicitlyCollapsedMember)
                    {
                        return ExpandableState.Expandable;
                    }

                    // A member is collapsible when it was expanded by name, or when its whole
                    // level was expanded and it is not a summary.
                    if (NodeIsExplicitlyExpandedMember
                        || NodeIsInExpandedLevel && !NodeInfo.IsSummary)
                    {
                        return ExpandableState.Collapsible;
                    }

                    if (NodeMemberIsCollapsibleCalculation)
                    {
                        return ExpandableState.CanRemoveChildren;
                    }

                    if (NodeMemberIsExpandableCalculation)
                    {
                        return ExpandableState.CanInsertChildren;
                    }

                    if (NodeMemberHasChildren())
                    {
                        return DetermineCubeMemberExpandableCollapsibleState();
                    }

                    if (NodeIsSummaryOnSubtotalsAxis)
                    {
                        return DetermineSummaryExpandableCollapsibleState();
                    }

                    return ExpandableState.NoExpand;
                }
            }

            /// <summary>
            /// Only members found in the cube definition with a positive ChildCount count. Members
            /// the cube does not know, such as calculated ones, never reach the cube-member branch.
            /// </summary>
            private bool NodeMemberHasChildren()
            {
                var memberFromCube = CubeDefinition.GetMember(NodeMember.UniqueName);

                return NodeMember != null && memberFromCube != null
                    && memberFromCube.ChildCount > 0;
            }

            /// <summary>
            /// Ascendant nodes and aggregate nodes already show their children, so they report
            /// Collapsible. Any other member with cube children reports Expandable.
            /// </summary>
            private ExpandableState DetermineCubeMemberExpandableCollapsibleState()
            {
                if (NodeInfo.IsAscendant)
                {
                    return ExpandableState.Collapsible;
                }

                if (Node.IsAggregate())
                {
                    return ExpandableState.Collapsible;
                }

                return ExpandableState.Expandable;
            }

            /// <summary>
            /// Applies to summary nodes on axes that include subtotals. A node at Level 1 or below
            /// reports NoExpand; a deeper one toggles between Collapsible and Expandable.
            /// </summary>
            private ExpandableState DetermineSummaryExpandableCollapsibleState()
            {
                // Subtotals and Totals should not be expandable: SQL 92104
                if (Node.Level > 1)
                {
                    if (NodeIsExpandedSummary)
                    {
                        return ExpandableState.Collapsible;
                    }
                    else
                    {
                        return ExpandableState.Expandable;
                    }
                }
                else
                {
                    return ExpandableState.NoExpand;
                }
            }

            /// <summary>
            /// False when either side is null, including when no prior non-summary ancestor was
            /// found. Otherwise the two member unique-name sequences are compared.
            /// </summary>
            private static bool TupleMatchesNode(IPelvazoTuple tuple,
                NTreeNode<PartialTupleTreeNodeInfo> node)
            {
                return tuple != null
                       && node != null
                       && CollectionEqualityHelper.AreEqual(TupleMemberNames(tuple),
                           NodePartialTupleNodeMemberNames(node));
            }


            private static IEnumerable<string> TupleMemberNames(IPelvazoTuple tuple)
            {
                return tuple.Members.Cast<PelvazoMember>().Select(m => m.UniqueName);
            }

            private static IEnumerable<string> NodePartialTupleNodeMemberNames(
                NTreeNode<PartialTupleTreeNodeInfo> node)
            {
                return node.NodeValue.Address.Tuple.Members.Select(m => m.UniqueName);
            }

            private bool NodeHasBeenExpandedOrCollapsed => NodeIsExplicitlyExpandedMember ||
                                                           NodeIsExplicitlyCollapsedMember;

            /// <summary>
            /// Summary nodes on subtotal axes are left out of the member expansion and collapse
            /// lists and use the summary tuple lists instead.
            /// </summary>
            private bool NodeIsExplicitlyExpandedMember => !NodeIsSummaryOnSubtotalsAxis &&
                                                           ResourceInstance.Expansions[_axisIndex].Any(expansion =>
                                                               expansion.UniqueNameCubeObject
                                                                   .Equals(NodeMember));

            /// <summary>
            /// Collapses are matched by member unique name. Expansions are matched by
            /// UniqueNameCubeObject.Equals against the member or its level.
            /// </summary>
            private bool NodeIsExplicitlyCollapsedMember => !NodeIsSummaryOnSubtotalsAxis &&
                                                            ResourceInstance.CollapsedMembers[_axisIndex]
                                                                .Any(m => m.UniqueName == NodeMember.UniqueName);

            private bool NodeIsInExpandedLevel => ResourceInstance.Expansions[_axisIndex].Any(expansion =>
                expansion.UniqueNameCubeObject.Equals(NodeLevel));

            private bool NodeMemberIsCollapsibleCalculation => IfIsUtils.IfIs<PelvazoCalculatedMemberInstanceMember>(NodeMember,
                qm => new CalculatedMemberCollapser(ResourceInstance, qm).CanCollapse);

            private bool NodeMemberIsExpandableCalculation => IfIsUtils.IfIs<PelvazoCalculatedMemberInstanceMember>(NodeMember,
                qm => new CalculatedMemberExpander(ResourceInstance, qm, _resourceProvider).CanExpand);

            /// <summary>
            /// Gates every summary-specific check. A summary node on an axis without subtotals is
            /// treated as an ordinary node.
            /// </summary>
            private bool NodeIsSummaryOnSubtotalsAxis => NodeInfo.IsSummary && _axis.IncludeSubtotals;

            /// <summary>
            /// &amp;&amp; binds tighter than ||: an explicit expand always counts, otherwise the
            /// node counts as expanded if its hierarchy is not collapsed and no explicit collapse
            /// names it. For example, a summary in a collapsed hierarchy with a matching
            /// ExpandsList tuple is expanded.
            /// </summary>
            private bool NodeIsExpandedSummary =>
                NodeIsSummaryOnSubtotalsAxis &&
                (NodeIsExplicitlyExpandedSummary
                 || _axis.CollapsedHierarchies.All(h => h.UniqueName != NodeMember.Hierarchy)
                 && !NodeIsExplicitlyCollapsedSummary);

            /// <summary>
            /// Mirror of the expanded rule: an explicit collapse always counts, and a collapsed
            /// hierarchy counts unless an explicit expand overrides it. Nodes for which this is
            /// true get a blank caption.
            /// </summary>
            private bool NodeIsCollapsedSummary =>
                NodeIsSummaryOnSubtotalsAxis &&
                (NodeIsExplicitlyCollapsedSummary ||
                 _axis.CollapsedHierarchies.Any(h => h.UniqueName == NodeMember.Hierarchy) &&
                 !NodeIsExplicitlyExpandedSummary);

            private bool NodeIsExplicitlyExpandedSummary =>
                NodeIsSummaryOnSubtotalsAxis &&
                _axis.ExpandsList.Any(t => TupleMatchesNode(t, NonSummaryNodeFromPriorHierarchy));

            private bool NodeIsExplicitlyCollapsedSummary =>
                NodeIsSummaryOnSubtotalsAxis &&
                _axis.CollapsesList.Any(t => TupleMatchesNode(t, NonSummaryNodeFromPriorHierarchy));

            /// <summary>
            /// Overall-summary names, and any node under an ancestor already typed OverallSummary,
            /// give OverallSummary. Subtotal names give Subtotal, unless the member's hierarchy is
            /// the axis's first dimension, where they give OverallSummary.
            /// </summary>
            private SummaryType NodeSummaryType
            {
                get
                {
                    if (NodeIsOverallSummaryNode || NodeIsChildOfOverallSummaryTypedNode)
                    {
                        return SummaryType.OverallSummary;
                    }

                    if (QueryPart.IsSubtotalUniqueName(NodeMember.UniqueName))
                    {
                        return NodeIsFromFirstHierarchy ? SummaryType.OverallSummary : SummaryType.Subtotal;
                    }

                    return SummaryType.None;
                }
            }

            private bool NodeIsOverallSummaryNode =>
                QueryPart.IsOverallSummaryUniqueName(NodeMember.UniqueName);

            private bool NodeIsChildOfOverallSummaryTypedNode =>
                NodeIsChildOfSummaryTypedNode(SummaryType.OverallSummary);

            /// <summary>
            /// Reads SummaryType already stored on ancestors. It depends on those ancestors being
            /// formatted earlier in the pre-order walk.
            /// </summary>
            private bool NodeIsChildOfSummaryTypedNode(SummaryType summaryType) =>
                Node.Parents().Any(n => n.HasMember() && n.NodeValue.SummaryType == summaryType);

            private bool NodeIsFromFirstHierarchy =>
                NodeMember.Hierarchy == _axis.Dimensionality.First();

            /// <summary>
            /// Only real row or column nodes can be sorted; blank, placeholder and summary nodes
            /// cannot.
            /// </summary>
            private bool NodeIsSortable => !Node.IsBlank() &&
                                           !Node.IsPlaceholder() &&
                                           !Node.IsSummary() &&
                                           Node.IsRowOrColumn();

            /// <summary>
            /// Member renames are looked up by the member itself. The result decides whether the
            /// rename branch of the caption rule runs.
            /// </summary>
            protected override LocalizableString CaptionFromRename =>
                    ResourceInstance.MemberRenames[NodeMember];

            protected override string CaptionFromCubeDef()
            {
                return CubeDefinition.GetMember(NodeMember.UniqueName)?.Caption;
            }
        }

        /// <summary>
        /// Axis formatter for Analysis resources. It adds a per-hierarchy expansion-suppression
        /// flag after the base formatting.
        /// </summary>
        private class AnalysisAxisNodeFormatter : AxisNodeFormatter
        {
            public AnalysisAxisNodeFormatter(NTreeNode<PartialTupleTreeNodeInfo> nodeToFormat,
                CellSetSnapshot sourceSnapshot,
                int sourceAxisIndex,
                ICubeDefinition cubeDefinition,
                IResourceProvider resourceProvider) : base(
                nodeToFormat, sourceSnapshot, sourceAxisIndex, cubeDefinition, resourceProvider)
            {
            }

            private Analysis AnalysisResourceInstance => (Analysis)ResourceInstance;

            public override void Format()
            {
                base.Format();

                Node.NodeValue.ExpansionSuppressed = ExpansionSuppressedForNodeHierarchy;
            }

            /// <summary>
            /// False when the node has no member or the member has no hierarchy. Otherwise true
            /// when the hierarchy's key is in the analysis's suppressed set.
            /// </summary>
            private bool ExpansionSuppressedForNodeHierarchy => NodeMember != null
                                                                && NodeMember.Hierarchy != null
                                                                && AnalysisResourceInstance
                                                                    .SuppressedExpansionHierarchies
                                                                    .Contains(PelvazoHierarchy.Key(NodeMember.Hierarchy));
        }
    }
}
