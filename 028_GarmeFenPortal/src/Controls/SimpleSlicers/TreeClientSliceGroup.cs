/*
 * Base for tree-style client slice groups. It builds captions and selection text from a
 * TreeSliceGroup, fills SliceData with nodes from ClientSliceTreeBuilder, and later reads back, as
 * member chains, which nodes are marked as not inheriting selection. The constructor leaves
 * SliceData with an empty node list, so Populate must run before ToggledMemberChains; otherwise
 * the result is an empty set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Settings;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    [AllowLegacyDeserialization]
    public abstract class TreeClientSliceGroup : ClientSliceGroup
    {
        public string SelectionText { get; set; }

        public SliceTreeData SliceData { get; set; }

        [ForXmlSerializationOnly]
        protected TreeClientSliceGroup() { }

        protected TreeClientSliceGroup(
            TreeSliceGroup         group,
            Guid                   slicerResourceId,
            SlicerQuery            query,
            ICubeDefinition        cubeDef,
            ISliceCaptionGenerator captionGenerator
        ) : base(group, slicerResourceId)
        {
            SliceData = new SliceTreeData();

            Caption     = SliceGroupTitleBuilder.BuildTitle(group, query, cubeDef);
            // When the group has no label of its own, Label falls back to the same generated title
            // as Caption.
            Label       = group.Label ?? SliceGroupTitleBuilder.BuildTitle(group, query, cubeDef);
            Description = group.Description;
            Summary     = group.GetSelectedSlicesCaption(cubeDef, query, captionGenerator);

            SelectionText = group.GetSimplifiedSelectedSlicesCaption(cubeDef, query, captionGenerator);
        }

        public override void Populate(SliceGroup group, SlicerQuery query, ICubeDefinition cubeDef)
        {
            // Replaces SliceData entirely, which resets BaseSelectionState to false; a subclass
            // that keeps that flag must set it again afterwards.
            PopulateFromTreeGroup((TreeSliceGroup)group);
        }

        private void PopulateFromTreeGroup(TreeSliceGroup group)
        {
            SliceData = new SliceTreeData
            {
                Nodes = BuildSliceTreeNodes(group)
            };
        }

        private IReadOnlyList<SliceTreeNode> BuildSliceTreeNodes(TreeSliceGroup group)
        {
            // Toggled chains come from the virtual GetToggledMemberChains, so a subclass can
            // supply them differently.
            var rootNodes = TreeBuilder().BuildTree(group.TupleTree.Root, GetToggledMemberChains(group));

            return SliceTreeNodes(group, rootNodes);
        }

        /// <summary>
        /// Appends a limit-exceeded node when the group itself reports its slice limit was
        /// exceeded. This is separate from the per-level cap in ClientSliceTreeBuilder, so both
        /// markers can appear.
        /// </summary>
        private static IReadOnlyList<SliceTreeNode> SliceTreeNodes(
            TreeSliceGroup           group,
            IReadOnlyList<SliceTreeNode> rootNodes
        )
        {
            return !group.SliceLimitExceeded
                ? rootNodes
                : rootNodes.Append(SliceTreeNode.SliceLimitExceededNode).ToList();
        }

        /// <summary>
        /// Creates a new builder on each call, reading the cap from the current application
        /// settings each time.
        /// </summary>
        public static ClientSliceTreeBuilder TreeBuilder()
        {
            return new ClientSliceTreeBuilder(ApplicationSettings.Current.SlicerComboBoxLimit);
        }

        protected virtual HashSet<MemberChain> GetToggledMemberChains(TreeSliceGroup group)
        {
            return group.ToggledMemberChains;
        }

        /// <summary>
        /// Walks every root node and collects the chains into a set, rebuilding each member from
        /// the node's unique name through the cube and query.
        /// </summary>
        protected HashSet<MemberChain> ToggledMemberChains(ICubeDefinition cubeDef, MdxQuery query)
        {
            return SliceData.Nodes
                .SelectMany(node => GetToggledMemberChains(node, new MemberChain(), cubeDef, query))
                .ToHashSet();
        }

        private static IEnumerable<MemberChain> GetToggledMemberChains(
            SliceTreeNode    node,
            MemberChain      memberChain,
            ICubeDefinition  cubeDef,
            MdxQuery         query
        )
        {
            // A non-selectable placeholder ends the walk at that node, so its children are not
            // visited either.
            if (node.NonSelectable)
            {
                yield break;
            }

            // Hidden nodes are walked too, since only NonSelectable is checked.
            var member = node.MemberUniqueName.GetPelvazoMember(cubeDef, query);

            memberChain.Members.Add(member);

            // The yielded chain is not changed afterwards because each child gets a clone. For
            // example, a root A that is not toggled, with a toggled child B, yields only [A, B].
            if (node.SelectionNotInherited)
            {
                yield return memberChain;
            }

            foreach (var childMemberChain in node.Children
                         .SelectMany(c => GetToggledMemberChains(c, memberChain.Clone(), cubeDef, query)))
            {
                yield return childMemberChain;
            }
        }
    }
}
