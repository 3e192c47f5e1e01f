/*
 * Holds a slice group whose available slices form a tree of partial tuples, while the user's
 * expanded nodes are kept as a set of member chains. Expanding a chain first matches it to the
 * tree's own member objects. It then runs an expand query for that chain through the slicer's
 * evaluator, grafts the resulting tuples onto the tree and returns the node reached. The toggled
 * chains feed the extra sets, remapping identifiers, resource references and invalid-selection
 * pruning. The tree feeds the available slices and is excluded from XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.SchemaRemapping;
using Pelvazo.Olap.Query;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public abstract class TreeSliceGroup : TupleListSliceGroup
    {
        private HashSet<MemberChain> toggledMemberChains;

        /// <summary>
        /// Leaves TupleTree null; MemberChainNode and AvailableSlices both handle a null tree.
        /// </summary>
        protected TreeSliceGroup()
        {
            ToggledMemberChains = new HashSet<MemberChain>();
        }

        protected TreeSliceGroup(ICubeDefinition cubeDef, IEnumerable<string> dimensionality, IEnumerable<PelvazoTuple> slices, IEnumerable<IEnumerable<PelvazoTuple>> extraSlices)
            : base(cubeDef, dimensionality, slices)
        {
            ToggledMemberChains = new HashSet<MemberChain>();
            // A null extraSlices is replaced with an empty sequence, so the builder always gets a
            // sequence.
            TupleTree = SliceTreeBuilder(cubeDef).BuildTree(slices, extraSlices ?? Array.Empty<IEnumerable<PelvazoTuple>>());
        }

        /// <summary>
        /// Walks down one level per member, matching children by Member equality. It returns null
        /// if there is no tree or a member has no matching child. An empty chain returns the root.
        /// </summary>
        private NTreeNode<PartialTupleTreeNodeInfo> MemberChainNode(MemberChain memberChain)
        {
            if (TupleTree == null)
                return null;
            var node = TupleTree.Root;
            foreach (var member in memberChain.Members)
            {
                node = node.Children.FirstOrDefault(child => child.NodeValue.Member.Equals(member));
                if (node == null)
                    break;
            }

            return node;
        }

        protected MemberChain BuildPopulatedMemberChain(MemberChain clientChain)
        {
            // An equal chain that is already toggled is returned as the stored instance. Single
            // finds exactly one, because the set holds no duplicates.
            if (ToggledMemberChains.Contains(clientChain))
                return ToggledMemberChains.Single(clientChain.Equals);
            // Otherwise each client member is swapped for the equal member stored in the tree.
            // TupleTree must be non-null, and First throws if a member is missing at its level.
            var populatedChain = new MemberChain();
            var node = TupleTree.Root;
            foreach (var member in clientChain.Members)
            {
                node = node.Children.First(child => child.NodeValue.Member.Equals(member));
                populatedChain.Members.Add(node.NodeValue.Member);
            }

            return populatedChain;
        }

        public override IEnumerable<ISet> ExtraAvailableSets(ICubeDefinition cubeDef)
        {
            return new TreeExpansionSetsBuilder(ToggledMemberChains, cubeDef).BuildSets();
        }

        public HashSet<MemberChain> ToggledMemberChains
        {
            get => toggledMemberChains;
            [ForXmlSerializationOnly]
            set => toggledMemberChains = value;
        }

        public abstract string GetSimplifiedSelectedSlicesCaption(ICubeDefinition cubeDefinition, SlicerQuery query, ISliceCaptionGenerator captionGenerator);

        [System.Xml.Serialization.XmlIgnore]
        protected override IEnumerable<IRemappableSchemaObject> SelectionSchemaObjects =>
            RemappableSchemaObjectGenerator.GetSchemaObjects(ToggledMemberChains, SchemaObjectUsages.All);

        [System.Xml.Serialization.XmlIgnore]
        protected override IEnumerable<IRemappableSchemaObject> AvailableSlicesSchemaObjects => RemappableSchemaObjectGenerator.GetSchemaObjects(TupleTree, SchemaObjectUsages.All);

        [System.Xml.Serialization.XmlIgnore]
        protected override IEnumerable<GarmeFen.Core.Uniques.IRemappableReference> SelectionQueryPartIdentifiers =>
            QueryPartReferenceGenerator.GetQueryPartReferences(ToggledMemberChains);

        [System.Xml.Serialization.XmlIgnore]
        public NTree<PartialTupleTreeNodeInfo> TupleTree { get; protected set; }

        [System.Xml.Serialization.XmlIgnore]
        protected override IEnumerable<GarmeFen.Core.Uniques.IRemappableReference> AvailableSlicesQueryPartIdentifiers =>
            QueryPartReferenceGenerator.GetQueryPartReferences(TupleTree);

        public override IEnumerable<GarmeFen.Core.Resources.IResourceReference> GetResourceReferences()
        {
            return ResourceReferenceFinder.GetResourceReferences(ToggledMemberChains);
        }

        /// <summary>
        /// Pre-order traversal with the root skipped. The root is not offered as a slice.
        /// </summary>
        public override IReadOnlyList<PelvazoTuple> AvailableSlices => TupleTree?.PreOrder.Skip(1).Select(n => n.NodeValue.Address.Tuple).ToArray() ?? Array.Empty<PelvazoTuple>();


        public override void RemoveInvalidSelections(ICubeDefinition cubeDef, MdxQuery query)
        {
            // A whole chain is dropped if any one of its members is invalid.
            ToggledMemberChains.RemoveWhere(c => c.Members.Any(m => IsInvalidSelection(m, cubeDef, query)));
        }

        public NTreeNode<PartialTupleTreeNodeInfo> ExpandTuple(Slicer slicer, MemberChain parentChain, GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection)
        {
            var populatedChain = BuildPopulatedMemberChain(parentChain);
            var subTuples = RunExpandQuery(slicer, connection, populatedChain);
            // The flag is sticky: once one expansion exceeds the combo-box limit, it stays true.
            SliceLimitExceeded = SliceLimitExceeded || subTuples.Count > GarmeFen.Core.Settings.ApplicationSettings.Current.SlicerComboBoxLimit;
            SliceTreeBuilder(Pelvazo.Query.CubeDefinitionFactory.GetCubeDef(connection)).GraftExpansionOntoBaseTree(subTuples, TupleTree);
            // Looks up the node after grafting, so it can include children added by this
            // expansion.
            return MemberChainNode(populatedChain);
        }

        public IReadOnlyCollection<PelvazoTuple> RunExpandQuery(Slicer slicer, GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection, MemberChain populatedMemberChain)
        {
            // Members are grouped by hierarchy in order of first appearance, and the last group is
            // dropped. The last member of each remaining group forms the context tuple, and the
            // chain's final member is expanded. Example: chain [A1, A2, B1] gives groups A:[A1,
            // A2] and B:[B1]. Group B is skipped, so the tuple is (A2) and B1 is expanded.
            var expansionSet = TreeExpansionSetsBuilder.CreateExpansionSet(new PelvazoTuple(populatedMemberChain.Members.GroupBy(m => m.Hierarchy).SkipLast(1).Select(g => g.Last())), populatedMemberChain.Members.Last());
            // Filters from the slice groups that precede this one are passed in.
            // IsAffectedByFilters lets the evaluator decide whether to apply them.
            return slicer.CreateSliceGroupQueryEvaluator(connection).EvaluateExpandQuery(expansionSet, slicer.PrecedingSliceGroupFilters(connection, Dimensionality), IsAffectedByFilters);
        }

        private static SliceTreeBuilder SliceTreeBuilder(ICubeDefinition cubeDef)
        {
            return new SliceTreeBuilder(cubeDef);
        }

        protected static PelvazoTuple MemberChainTuple(MemberChain memberChain)
        {
            // Keeps only the deepest member per hierarchy. For example, [A1, A2, B1] becomes (A2,
            // B1).
            return new PelvazoTuple(memberChain.Members.GroupBy(m => m.Hierarchy).Select(g => g.Last()));
        }
    }
}
