/*
 * Turns a user's selection of headers, nodes and cells in a cell set into an IFilter. Selections
 * still present in the cell-set snapshot go through a selection set builder to form the filter
 * sets. A selection of exactly one tuple also yields slicer sets taken from the query axes, plus
 * slice groups built from them. Filter sets, slicer sets and slice groups are held in Lazy fields
 * created in the constructor, so each is computed on first access. SlicerSets uses its cached
 * value only when CoreSwitch.LessDrillThroughCloning is enabled; otherwise it recomputes on every
 * read. GetSliceGroups reads SlicerSets and then finds the single selection's member chain in the
 * snapshot to seed tree slice groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query.Drillthrough;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.Query.Filters
{
    public class CellSelectionFilter : IFilter
    {
        private readonly IDataSelections _selections;
        private readonly ICellSetSnapshot _cellSetSnapshot;
        private readonly Pelvazo.Olap.Query.AnalysisQuery _analysisQuery;
        private readonly ICubeConnectionInfo _connection;

        public CellSelectionFilter(IDataSelections selections, ICellSetSnapshot cellSetSnapshot, Pelvazo.Olap.Query.AnalysisQuery analysisQuery, ICubeConnectionInfo connection)
        {
            _analysisQuery = analysisQuery;
            _connection = connection;

            _cellSetSnapshot = cellSetSnapshot;
            _selections = selections;

            // The delegates read fields assigned above, and BuildSelectionFilters also reads
            // VisibilityGroup, so Sets is stamped with whatever VisibilityGroup holds when Sets is
            // first read, not at construction.
            _sets = new(BuildSelectionFilters);
            _slicerSets = new(GetSlicerSets);
            _sliceGroups = new(GetSliceGroups);
        }

        /// <summary>
        /// Reading this forces both Sets and SlicerSets, and combines the hierarchies of filter and
        /// slicer sets.
        /// </summary>
        public IEnumerable<string> Dimensionality => new SetList[] { Sets, SlicerSets }.Dimensionality();

        public FilterPrecedenceType FilterPrecedenceType => FilterPrecedenceType.CellSelection;

        public Guid VisibilityGroup { get; set; }

        public SetList Sets => _sets.Value;

        public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection)
        {
            // Members from all three selection kinds are deduplicated, those with no hierarchy are
            // dropped, and only the requested hierarchy's captions remain; this reads the raw
            // selections, not the snapshot-filtered ones used for Sets.
            return SelectedHeaderMembers
                .Concat(SelectedNodeMembers)
                .Concat(SelectedCellMembers)
                .Distinct()
                .Where(m => m.Hierarchy != null)
                .GroupBy(m => m.Hierarchy!)
                .Where(ms => ms.Key == hierarchy)
                .SelectMany(ms => ms.Select(m => m.Caption));
        }

        private IEnumerable<IPelvazoMember> SelectedHeaderMembers => _selections.HeaderAddresses.SelectMany(na => na.Tuple.Members);

        private IEnumerable<IPelvazoMember> SelectedNodeMembers => _selections.NodeAddresses.SelectMany(na => na.Tuple.Members);

        private IEnumerable<IPelvazoMember> SelectedCellMembers => _selections.CellTuples.SelectMany(t => t.Members);

        public SetList SlicerSets
        {
            get
            {
                // With the switch on, one computed SetList is shared across reads; with it off,
                // every read builds a new SetList with new clones.
                if (CoreSwitch.LessDrillThroughCloning.Enabled)
                {
                    return _slicerSets.Value;
                }
                return GetSlicerSets();
            }
        }

        private SetList GetSlicerSets()
        {
            // Slicer sets apply only to one selected cell, node or header; two selected cells, for
            // example, give an empty SetList.
            if (!IsSingleTupleSelection)
            {
                return new SetList();
            }

            return ValidSlicerSetsFromAxes();
        }

        private SetList ValidSlicerSetsFromAxes()
        {
            // Both paths keep only dimensionality groups whose key IsSingular, that have no
            // top-level explodable formula container among the query parts, and that pass
            // NoTupledCalculations. This path groups the raw axis sets first and clones only
            // qualifying groups, while the other clones every axis set up front.
            if (CoreSwitch.LessDrillThroughCloning.Enabled)
            {
                return new SetList(_analysisQuery.Axes
                    .SelectMany(a => a.Sets.Sets)
                    .ToList()
                    .FlattenSingularCustomSets()
                    .GroupByDimensionality()
                    .Where(dg => dg.Key.IsSingular() && !TopLevelExplodableFormulaContainerFinder.FindAll(dg, _analysisQuery.QueryParts.ToArray()).Any())
                    .Select(dg => QueryPart.CloneForExternalUse(dg, _analysisQuery))
                    .Where(NoTupledCalculations)
                    .Flatten());
            }

            return new SetList(
                _analysisQuery.Axes.SelectMany(a => a.Sets.Sets)
                    .CloneForExternalUse(_analysisQuery)
                    .ToList()
                    .FlattenSingularCustomSets()
                    .GroupByDimensionality()
                    .Where(dg => dg.Key.IsSingular() && !TopLevelExplodableFormulaContainerFinder.FindAll(dg, _analysisQuery.QueryParts.ToArray()).Any() && NoTupledCalculations(dg))
                    .SelectMany(dg => dg)
                    );
        }

        /// <summary>
        /// Counts the raw Cells, Nodes and Headers, so selections missing from the snapshot still
        /// count toward the single-tuple rule.
        /// </summary>
        private bool IsSingleTupleSelection => (_selections.Cells.Count() + _selections.Nodes.Count() + _selections.Headers.Count()) == 1;

        /// <summary>
        /// True when no query part in the sets is a formula container whose formula holds a
        /// non-singular tuple containing a formula container with a single numeric template
        /// instance.
        /// </summary>
        private static bool NoTupledCalculations(IEnumerable<ISet> sets)
        {
            return !sets.RecurseOnQueryParts(qp =>
            {
                if (qp is not IFormulaContainer formulaContainer) return false;
                return Drillthrough.DrillThroughFormulaValidator.FormulaTuples(formulaContainer.Formula)
                    .Any(tuple => !tuple.IsSingular() && tuple
                        .Any(QueryPart.IsFormulaContainerWithSingleNumericTemplateInstance)
                    );
            }).Any();
        }

        public IReadOnlyList<ISliceGroup> SliceGroups => _sliceGroups.Value;

        public bool RequiresTimeContext => Sets.ContainsTemplateRequiringTimeContext();

        private SetList BuildSelectionFilters()
        {
            // The built filters are tagged with the current VisibilityGroup and the CellSelection
            // precedence.
            return ConfigureSelectionSetBuilder()
                .BuildSelectionFilters().SetFilterVisibilityGroupId(VisibilityGroup)
                .SetFilterPrecedenceType(FilterPrecedenceType);
        }

        private CellSetSelectionSetBuilder ConfigureSelectionSetBuilder()
        {
            var selectionFilters = new CellSetSelectionFilterSetBuilder(_analysisQuery, _connection)
            {
                IncludeMeasures = false
            };

            // Selections must be populated before promotion, which works on the populated
            // single-axis cells.
            selectionFilters.PopulateSelections(VisibleSelections());
            selectionFilters.PromoteSingleAxisCellsToRowOrColumnNodes();
            return selectionFilters;
        }

        private IDataSelections VisibleSelections()
        {
            // A node or header is kept only if the snapshot can find it, and a cell only if both
            // its nodes are found; with a null snapshot every selection is dropped.
            return new DataSelections(_selections.Mode
                , _selections.Nodes.Where(IsNodeInSnapshot)
                , _selections.Headers.Where(IsNodeInSnapshot)
                , _selections.Cells.Where(c => IsNodeInSnapshot(c.Node1) && IsNodeInSnapshot(c.Node2)));
        }

        private bool IsNodeInSnapshot(NodeSelection node)
        {
            // A null snapshot yields null here, so every node counts as absent.
            return _cellSetSnapshot?.FindNode(node) != null;
        }

        public IReadOnlyList<SliceGroup> GetSliceGroups()
        {
            return SlicerSets.Sets
                .GroupByDimensionality()
                .Select(ds =>
                {
                    // Single expects each dimensionality group to name exactly one hierarchy and
                    // throws otherwise.
                    var hierarchy = ds.Dimensionality().Single();
                    var memberChainForTupleMember = GetMemberChainForTupleMember(hierarchy);
                    // If a member chain is found, the type is None; otherwise it is
                    // CheckBoxDropDownTree.
                    var sliceGroupType = memberChainForTupleMember.Select(_ => SliceGroupTypes.None)
                        .Or(SliceGroupTypes.CheckBoxDropDownTree);
                    var sliceGroup = SliceGroupFactory(CubeDefinitionFactory.GetCubeDef(_connection)).CreateEmptySliceGroup(ds, sliceGroupType);
                    // When a chain exists and the factory returned a tree slice group, that chain
                    // becomes its only toggled chain, and a checkbox drop-down tree also has its
                    // base selection state cleared.
                    memberChainForTupleMember.Do(mc =>
                    {
                        if (sliceGroup is TreeSliceGroup treeSetGroup)
                        {
                            treeSetGroup.ToggledMemberChains
                                .Init(mc.ToEnumerable());
                            if (treeSetGroup is CheckBoxDropDownTreeSliceGroup checkBoxDropDownTreeSliceGroup)
                            {
                                checkBoxDropDownTreeSliceGroup.BaseSelectionState = false;
                            }
                        }
                    });

                    return sliceGroup;
                }).ToList();
        }

        private static SliceGroupFactory SliceGroupFactory(ICubeDefinition cubeDef)
        {
            return new SliceGroupFactory(cubeDef);
        }

        private Maybe<MemberChain> GetMemberChainForTupleMember(string hierarchy)
        {
            // For a cell, Node1 is used if its tuple covers the hierarchy, otherwise Node2. Single
            // throws unless there is exactly one selection in total. GetSliceGroups reaches this
            // only when SlicerSets is non-empty, which requires that single selection.
            var selection = _selections.Cells
                .Select(c => c.Node1.Address.Tuple.Dimensionality.Contains(hierarchy) ? c.Node1 : c.Node2)
                .Concat(_selections.Nodes)
                .Concat(_selections.Headers)
                .Single();

            if (selection.IsHierarchyHeaderNode)
            {
                return Maybe.None<MemberChain>();
            }

            var treeNode = _cellSetSnapshot?.FindNode(selection);

            if (treeNode == null)
            {
                return Maybe.None<MemberChain>();
            }

            // For an aggregate address, the chain is collected from the parent node instead.
            if (selection.Address.IsAggregate)
            {
                treeNode = treeNode.Parent;
            }

            // Keeps ancestry nodes that carry a member of this hierarchy; the chain is built in
            // the reverse of Ancestry's order.
            var memberChainForTupleMember = treeNode
                .Ancestry()
                .Where(n => n.NodeValue?.HasMember ?? false)
                .Select(n => n.NodeValue.Member)
                .Where(m => m.Hierarchy == hierarchy);

            // No matching member gives None rather than an empty chain.
            return !memberChainForTupleMember.Any() ? Maybe.None<MemberChain>() : MaybeEx.Maybe(new MemberChain(memberChainForTupleMember.Reverse()));
        }

        private readonly Lazy<SetList> _sets;
        private readonly Lazy<SetList> _slicerSets;
        private readonly Lazy<IReadOnlyList<SliceGroup>> _sliceGroups;
    }
}
