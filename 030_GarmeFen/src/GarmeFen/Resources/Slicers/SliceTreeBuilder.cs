using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.Slicers
{
  /// <summary>
  /// Handles building a NTree of PartialTupleTreeNodes out of the tuples that come from a
  /// slicer query. This class assumes the main tuple list plus the additional expansion
  /// tuple lists.
  /// </summary>
  public class SliceTreeBuilder
  {
    private readonly ICubeDefinition _cubeDefinition;

    public SliceTreeBuilder(ICubeDefinition cubeDefinition)
    {
      if (cubeDefinition == null)
      {
        throw new ArgumentNullException("cubeDefinition");
      }

      _cubeDefinition = cubeDefinition;
    }
    
    /// <summary>
    /// Builds a "slice tree" for when the input slices come from the slicer
    /// and the expansion sets that follow that main set. Each expansion can
    /// be in a different hierarchy.
    /// </summary>
    public NTree<PartialTupleTreeNodeInfo> BuildTree(IEnumerable<PelvazoTuple> baseSlices, IEnumerable<IEnumerable<PelvazoTuple>> expansionSets)
    {
      if (baseSlices == null)
      {
        throw new ArgumentNullException("baseSlices");
      }

      if (expansionSets == null)
      {
        throw new ArgumentNullException("expansionSets");
      }

      // Create a tree from the list of base slices
      NTree<PartialTupleTreeNodeInfo> baseTree = BuildSliceTree(baseSlices.Where(NotADuplicate));
      // Aggregate nodes are removed and addresses are populated before expansions are matched,
      // because grafting looks nodes up by address.
      FixTree(baseTree);

      // Markers must be stripped before the filter below, which compares unique names against the
      // base tree's parent names.
      var stripped = StripDuplicateMarkers(expansionSets);
      var expansions = FilterOutExpansionsAlreadyInBaseResults(baseTree, stripped);
      // The expansions are materialized first because grafting changes the tree that the lazy
      // filter reads.
      foreach (var expansionSet in expansions.ToList())
      {
        GraftExpansionOntoBaseTree(expansionSet, baseTree);
      }

      return baseTree;
    }

    private static bool NotADuplicate(PelvazoTuple tuple)
    {
      return !AbstractPelvazoCellSetFactory.HasDuplicateMember(tuple);
    }

    private static IReadOnlyList<IReadOnlyList<PelvazoTuple>> StripDuplicateMarkers(IEnumerable<IEnumerable<PelvazoTuple>> expansionSets)
    {
      // Each inner set is copied into a list, and the member unique names in those copies are then
      // rewritten in place.
      var outerList = expansionSets.Select(set => set.ToList()).ToList();

      foreach (IReadOnlyList<PelvazoTuple> tupleList in outerList)
      {
        foreach (PelvazoTuple pelvazoTuple in tupleList)
        {
          foreach (var member in pelvazoTuple.Members)
          {
            var pelvazoMember = (IUniqueNameCubeObject)member;
            pelvazoMember.UniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(pelvazoMember.UniqueName);
          }
        }
      }

      return outerList;
    }

    /// <summary>
    /// Trees can get weird when a drilldown causes a member to be fetched from pelvazo
    /// that is different from the one requested (for instance, requesting its ALL).
    /// This method takes a sanity pass over the baseTree to untangle those situations.
    /// </summary>
    private static IEnumerable<IEnumerable<PelvazoTuple>> FilterOutExpansionsAlreadyInBaseResults(NTree<PartialTupleTreeNodeInfo> baseTree, IEnumerable<IEnumerable<PelvazoTuple>> expansionSets)
    {
      return expansionSets.Where(set =>
      {
        // The last member of the first tuple is taken as the expanded member, so an empty
        // expansion set throws here.
        string expandedMemberUniqueName = ((IUniqueNameCubeObject)set.First().Members.Last()).UniqueName;

        // The root is skipped; an expansion is dropped when the base tree already holds children
        // of its expanded member.
        return baseTree.PreOrder.Skip(1).None(node => node.NodeValue.Member.ParentUniqueName == expandedMemberUniqueName);
      });
    }

    /// <summary>
    /// Takes an additional slice that belongs to an expanded member and
    /// adds it to the base tree. The expansion set list should have exactly
    /// one member.
    /// </summary>
    internal void GraftExpansionOntoBaseTree(IEnumerable<PelvazoTuple> expansionSet,
      NTree<PartialTupleTreeNodeInfo> baseTree)
    {
      // The first tuple's address locates the node in the base tree that the expansion hangs
      // under.
      NTreeNode<PartialTupleTreeNodeInfo> destinationNode =
        baseTree.Root.FindNodeByAddress(new NodeAddress(expansionSet.First(), false));

      // It is possible that you will get expansions that don't belong to the base tuple list
      if (destinationNode == null)
      {
        return;
      }

      // Only the last member of each tuple is kept, so the expansion forms a tree in a single
      // hierarchy, and Single throws unless there is exactly one top node.
      var source = BuildSliceTree(from set in expansionSet
                                  select new PelvazoTuple(set.Members.Last())).Root.Children.Single(); // << There should be only one.

      ModelMerge.MergeOnto(source, destinationNode, false, true, true, true);
      // The destination is marked virtual once the expansion has been merged onto it.
      destinationNode.NodeValue.IsVirtual = true;

      // Addresses are repopulated after every graft so later expansions can find their nodes,
      // including ones added by earlier grafts.
      FixTree(baseTree);
    }

    private NTree<PartialTupleTreeNodeInfo> BuildSliceTree(IEnumerable<PelvazoTuple> slices)
    {
      var result = new PartialTupleTreeFactory
      {
        ShouldHierarchize = true,
        ShouldGrowSpacerVines = false, 
        CubeDef = _cubeDefinition,
      };

      return result.BuildPartialTupleTree(slices);
    }

    private static void FixTree(NTree<PartialTupleTreeNodeInfo> baseTree)
    {
      RemoveAggregates(baseTree.Root);
      baseTree.PopulateAddresses();
    }

    private static void RemoveAggregates(NTreeNode<PartialTupleTreeNodeInfo> node)
    {
      node.Children.RemoveAll(c => c.IsAggregate());
      // Recursion is depth-first, so aggregates are removed at every level.
      node.Children.ForEach(RemoveAggregates);
    }
  }
}
