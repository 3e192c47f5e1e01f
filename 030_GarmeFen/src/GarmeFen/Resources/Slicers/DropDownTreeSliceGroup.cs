/*
 * A single-selection drop-down slicer over a tree of available tuples. The chosen path lives in
 * the inherited ToggledMemberChains and is read back as its first entry. GetFilterSet first drops
 * invalid selections, then turns the toggled chains into a selection tree with nothing selected at
 * the base and hands it to a single-select filter builder. ResetSelections picks a default path:
 * for a time hierarchy, the last path down to a leaf taken from the populated group; otherwise the
 * first top-level member. The caption methods also remove invalid selections before they caption
 * the chain's single-member tuple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;
using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public class DropDownTreeSliceGroup : TreeSliceGroup
    {
        public override SliceGroupTypes SliceGroupType
        {
            get
            {
                return SliceGroupTypes.DropDown;
            }
        }

        [ForXmlSerializationOnly]
        public DropDownTreeSliceGroup() { }
        public DropDownTreeSliceGroup(ICubeDefinition cubeDef, IEnumerable<string> dimensionality, IEnumerable<PelvazoTuple> slices, IEnumerable<IEnumerable<PelvazoTuple>> extraSlices = null, string label = null, string description = null)
            : base(cubeDef, dimensionality, slices, extraSlices)
        {
            // IsTimeSlicer must be set before ResetSelections, because the reset branches on it;
            // passing () => this makes this group its own source of populated slices.
            this.IsTimeSlicer = Dimensionality.IsTimeHierarchy(cubeDef);
            ResetSelections(() => this);
            this.Label = label;
            this.Description = description;
        }

        [XmlIgnore]
        public MemberChain SelectedSliceMemberChain
        {
            get
            {
                // The getter and setter share ToggledMemberChains, which is also the collection
                // TreeFilters builds the selection tree from.
                return ToggledMemberChains.FirstOrDefault();
            }
            set
            {
                ToggledMemberChains.Init(value.Maybe());
            }
        }

        public bool IsTimeSlicer { get; set; }

        private bool HasAvailableSlices
        {
            get
            {
                // A missing tree and a root with no children both count as having no slices.
                return TupleTree != null && TupleTree.Root.Children.Any();
            }
        }

        public override ISet GetFilterSet(Pelvazo.Olap.Query.SlicerQuery query, ICubeDefinition cubeDef)
        {
            // Invalid selections are removed before the filter is built, so a stale chain never
            // reaches the filter builder.
            RemoveInvalidSelections(cubeDef, query);
            return TreeFilters(query, cubeDef);
        }

        private ISet TreeFilters(Pelvazo.Olap.Query.SlicerQuery query, ICubeDefinition cubeDef)
        {
            var sourceSliceGroupSets = query.SliceGroupSets(Dimensionality).ToList();
            // Passing false means the base is unselected, so only the toggled chain turns a member
            // on.
            SelectionTree selectionTree = SelectionTreeBuilder.BuildSelectionTree(false, ToggledMemberChains);
            return new SingleSelectTreeSlicerFilterBuilder(cubeDef).BuildFilterSet(cubeDef, sourceSliceGroupSets, selectionTree);
        }

        private MemberChain GetFirstSliceMemberChain()
        {
            // Gives a chain of length one that holds only the first top-level member.
            return HasAvailableSlices ? new MemberChain(TupleTree.Root.Children.First().NodeValue.Member) : null;
        }

        private MemberChain GetLastSliceMemberChain()
        {
            if (!HasAvailableSlices) return null;
            var node = TupleTree.Root;
            var chain = new MemberChain();
            // Follows the last child at each level down to a leaf; for example, root children A
            // and B, where B has children B1 and B2, yield the chain [B, B2].
            while (node.HasChildren)
            {
                node = node.Children.Last();
                chain.Members.Add(node.NodeValue.Member);
            }
            return chain;
        }

        public override void CopyStateFrom(SliceGroup other)
        {
            // Copies the selection only when the other group is also a drop-down; for any other
            // type nothing changes.
            other.IfIs<DropDownTreeSliceGroup>(dropDown =>
            {
                SelectedSliceMemberChain = dropDown.SelectedSliceMemberChain;
            });
        }

        public override void ResetSelections(Func<SliceGroup> getPopulated)
        {
            // Clearing first means that when no default can be found, the selection is left empty.
            ToggledMemberChains.Clear();

            if (IsTimeSlicer)
            {
                this.SelectedSliceMemberChain = getPopulated().IfIs(
                    (DropDownTreeSliceGroup dd) => dd.GetLastSliceMemberChain());
            }
            else
            {
                // default to top level instead of next lower level
                if (HasAvailableSlices)
                    this.SelectedSliceMemberChain = GetFirstSliceMemberChain();
                else
                    this.SelectedSliceMemberChain = getPopulated().IfIs(
                        (DropDownTreeSliceGroup dd) => dd.GetFirstSliceMemberChain());
            }
        }

        public void UpdateSelections(HashSet<MemberChain> toggledMemberChains)
        {
            // HashSet has no defined order, so when several chains are passed, which one becomes
            // the selection is unspecified.
            SelectedSliceMemberChain = toggledMemberChains.FirstOrDefault();
        }

        public override bool HasSelection
        {
            get
            {
                return SelectedSliceMemberChain != null;
            }
        }

        public override string GetSelectedSlicesCaption(ICubeDefinition cubeDefinition, Pelvazo.Olap.Query.SlicerQuery slicerQuery, ISliceCaptionGenerator captionGenerator)
        {
            this.RemoveInvalidSelections(cubeDefinition, slicerQuery);

            // Single() throws unless the chain's tuple has exactly one member.
            return SelectedSliceMemberChain == null
                ? SlicerText.Label_NoSliceSelected
                : captionGenerator.Caption(TreeSliceGroup.MemberChainTuple(SelectedSliceMemberChain).Members.Single());
        }

        public override string GetSimplifiedSelectedSlicesCaption(ICubeDefinition cubeDefinition, Pelvazo.Olap.Query.SlicerQuery query, ISliceCaptionGenerator captionGenerator)
        {
            return GetSelectedSlicesCaption(cubeDefinition, query, captionGenerator);
        }

        /// <summary>
        /// Because this is an iterator, RemoveInvalidSelections runs only when the result is
        /// enumerated.
        /// </summary>
        public override IEnumerable<string> KnownFilterCaptions(ICubeDefinition cubeDefinition, Pelvazo.Olap.Query.SlicerQuery query, ISliceCaptionGenerator captionGenerator)
        {
            this.RemoveInvalidSelections(cubeDefinition, query);
            yield return SelectedSliceMemberChain == null
                ? SlicerText.Label_NoSliceSelected
                : captionGenerator.Caption(TreeSliceGroup.MemberChainTuple(SelectedSliceMemberChain).Members.Single());
        }
    }
}
