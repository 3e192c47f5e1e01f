/*
 * Describes a checkbox tree slicer's selection as a base state plus a set of toggled member
 * chains, and turns that pair into a selection tree whenever it is needed. Before building the
 * tree, the filter and caption methods first call RemoveInvalidSelections against the cube
 * definition and query. The tree then drives either a filter set from
 * MultiSelectTreeSlicerFilterBuilder or one of several caption forms. Mutators only change the
 * base state and the toggled chains, and nothing derived is cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public class CheckBoxDropDownTreeSliceGroup : TreeSliceGroup
    {
        /// <summary>
        /// Paired with ToggledMemberChains as the two inputs to BuildSelectionTree. ResetSelections
        /// sets it to true and clears the chains.
        /// </summary>
        public bool BaseSelectionState { get; set; }

        public override SliceGroupTypes SliceGroupType => SliceGroupTypes.CheckBoxDropDownTree;

        [ForXmlSerializationOnly]
        public CheckBoxDropDownTreeSliceGroup() : base()
        {
        }

        public CheckBoxDropDownTreeSliceGroup(ICubeDefinition cubeDef,
                                              IEnumerable<string> dimensionality,
                                              IEnumerable<PelvazoTuple> slices,
                                              IEnumerable<IEnumerable<PelvazoTuple>> extraSlices = null,
                                              string label = null, string description = null) :
            base(cubeDef, dimensionality, slices, extraSlices)
        {
            // A new group starts from the reset state: base state true and no toggled chains.
            ResetSelections(getPopulated: () => this);
            Label = label;
            Description = description;
        }

        /// <summary>
        /// The copy goes through IfIs with this class as the type, so it targets groups of this
        /// same kind.
        /// </summary>
        public override void CopyStateFrom(SliceGroup other) => other.IfIs<CheckBoxDropDownTreeSliceGroup>(cb =>
        {
            BaseSelectionState = cb.BaseSelectionState;
            ToggledMemberChains.Init(cb.ToggledMemberChains);
        });

        /// <summary>
        /// The getPopulated argument is not used by this override.
        /// </summary>
        public override void ResetSelections(Func<SliceGroup> getPopulated)
        {
            BaseSelectionState = true;
            ToggledMemberChains.Clear();
        }

        public void UpdateSelections(bool baseSelectionState, HashSet<MemberChain> toggledMemberChains)
        {
            BaseSelectionState = baseSelectionState;
            // Each incoming chain is passed through BuildPopulatedMemberChain before it is stored.
            ToggledMemberChains.Init(toggledMemberChains.Select(BuildPopulatedMemberChain));
        }

        public override ISet GetFilterSet(SlicerQuery query, ICubeDefinition cubeDef)
        {
            // Pruning comes first so the filter set is built from the same selections the caption
            // methods report.
            RemoveInvalidSelections(cubeDef, query);
            return BuildTreeFilterSet(cubeDef, query);
        }

        private ISet BuildTreeFilterSet(ICubeDefinition cubeDef, SlicerQuery query)
        {
            return new MultiSelectTreeSlicerFilterBuilder().BuildFilterSet(
                cubeDef,
                query.SliceGroupSets(Dimensionality).ToList(),
                BuildSelectionTree());
        }

        /// <summary>
        /// Builds a fresh tree on every read, without first calling RemoveInvalidSelections.
        /// </summary>
        public override bool HasSelection => !BuildSelectionTree().NothingSelected;

        public override string GetSelectedSlicesCaption(ICubeDefinition cubeDefinition, SlicerQuery slicerQuery, ISliceCaptionGenerator captionGenerator)
        {
            RemoveInvalidSelections(cubeDefinition, slicerQuery);
            SelectionTree selections = BuildSelectionTree();

            if (selections.AllSelected)
            {
                return SlicerText.Label_AllSelected;
            }

            if (selections.NothingSelected)
            {
                return SlicerText.Label_NoSliceSelected;
            }

            // The order of checks matters: all-selected and nothing-selected win first. Any
            // deselection then gives the multi-select label, so members are listed only when the
            // tree has none. For example, three selected members and no deselections give their
            // three captions joined with commas.
            if (!selections.NoDeselections)
            {
                return SlicerText.Label_MultiSelect;
            }

            return SelectedMembersCaption(selections, captionGenerator);
        }

        public override string GetSimplifiedSelectedSlicesCaption(ICubeDefinition cubeDefinition, SlicerQuery query, ISliceCaptionGenerator captionGenerator)
        {
            RemoveInvalidSelections(cubeDefinition, query);
            SelectionTree selections = BuildSelectionTree();

            if (selections.AllSelected)
            {
                return SlicerText.Label_AllSelected;
            }

            if (selections.NothingSelected)
            {
                return SlicerText.Label_NoSliceSelected;
            }

            // This version tests for a single selection instead, so two selected members give the
            // multi-select label here, while the full caption would list both.
            if (!selections.IsSingleSelection)
            {
                return SlicerText.Label_MultiSelect;
            }

            return SelectedMembersCaption(selections, captionGenerator);
        }

        private static string SelectedMembersCaption(SelectionTree selections, ISliceCaptionGenerator captionGenerator)
        {
            return SelectedMemberCaptions(selections, captionGenerator).Join(", ");
        }

        public override IEnumerable<string> KnownFilterCaptions(ICubeDefinition cubeDefinition, SlicerQuery query, ISliceCaptionGenerator captionGenerator)
        {
            RemoveInvalidSelections(cubeDefinition, query);
            SelectionTree selections = BuildSelectionTree();

            if (selections.AllSelected)
                return new[] { SlicerText.Label_AllSelected };

            if (selections.NothingSelected)
                return new[] { SlicerText.Label_NoSliceSelected };

            // When deselections exist, the result is an empty array rather than the multi-select
            // label.
            return !selections.NoDeselections ? (new string[] { })
                                              : SelectedMemberCaptions(selections, captionGenerator);
        }

        private static IEnumerable<string> SelectedMemberCaptions(SelectionTree selections, ISliceCaptionGenerator captionGenerator)
        {
            // A null caption becomes an empty string, so joined or returned captions never contain
            // null.
            return selections.SelectedNodes.Select(n => n.Member)
                                           .Select(member => captionGenerator.Caption(member) ?? string.Empty);
        }

        private SelectionTree BuildSelectionTree()
        {
            // The tree is rebuilt from the current state on each call, so changes show up
            // immediately.
            return SelectionTreeBuilder.BuildSelectionTree(BaseSelectionState, ToggledMemberChains.ToList());
        }
    }
}
