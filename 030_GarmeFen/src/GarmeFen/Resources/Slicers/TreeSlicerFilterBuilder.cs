using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
  /// <summary>
  /// This is the abstract top of a hierarchy of classes that create the filter set(s) for one type of slicer.
  /// </summary>
  /// <remarks>
  /// This class doesn't do any of actual query logic,
  /// but just collects some useful helper methods that are common across all subclasses.
  /// </remarks>
  public abstract class TreeSlicerFilterBuilder
  {
    /// <summary>
    /// Subclasses build the filter set for one slicer type from the source sets and the current
    /// selection tree.
    /// </summary>
    public abstract ISet BuildFilterSet(ICubeDefinition cubeDef, IReadOnlyCollection<ISet> sourceSets, SelectionTree selectionTree);

    /// <summary>
    /// Inject expanded descendants into source sets, following the expansions in the selection nodes.
    /// </summary>
    /// <param name="sourceSets"></param>
    /// <param name="rootSelectionNodes">Iterable collection of root nodes</param>
    protected SetList SourceSetsWithExpansions(SetList sourceSets, IEnumerable<SelectionNode> rootSelectionNodes)
    {
      // Only nodes that have children count as expanded, so a selection with no expanded node
      // yields no expanded members.
      SetList expandedMembers = ExpandedMembers(rootSelectionNodes, sourceSets);
      // With no expanded members the source sets come back unchanged, which avoids wrapping the
      // query in a drill-down that has nothing to drill into.
      return expandedMembers.Sets.Any() ? ExpandMembers(sourceSets, expandedMembers) : sourceSets;
    }

    private SetList ExpandedMembers(IEnumerable<SelectionNode> rootSelectionNodes, SetList sourceSets)
    {
      return SetListForNodes(AllNodesWithChildren(rootSelectionNodes), sourceSets);
    }

    private static IEnumerable<SelectionNode> AllNodesWithChildren(IEnumerable<SelectionNode> rootSelectionNodes)
    {
      // Every node of every root's subtree is visited in pre-order, so expanded members appear
      // parents before children.
      return from n in rootSelectionNodes.SelectMany(n => TreeNode.PreOrder(n))
             where n.Children.Any()
             select n;
    }
    
    /// <summary>
    /// Wraps source sets in a DrillDownMember invocation.
    /// </summary>
    private static SetList ExpandMembers(SetList sourceSets, SetList expandedMembers)
    {
      // The source sets are hierarchized before the drill-down, so the expanded members are
      // applied to one ordered set, and the result is a list holding that single set.
      return new SetList(new ISet[] { SystemTemplate.DrillDownMember(new SetList(new ISet[] { SystemTemplate.Hierarchize(sourceSets) }), expandedMembers) });
    }

    /// <summary>
    /// Build a set list with one set for the member of each of the given nodes.
    /// </summary>
    protected SetList SetListForNodes(IEnumerable<SelectionNode> nodes, SetList sourceSets)
    {
      return new SetList(nodes.Select(
          node => SetComponentForNodeMember(node, sourceSets))
          .Select(QueryPart.ToSet));
    }

    /// <summary>
    /// Produce a set component for the member of a selected node.
    /// </summary>
    protected ISetComponent SetComponentForNodeMember(SelectionNode node, SetList sourceSets)
    {
      return SetComponentForMember(node.Member, sourceSets);
    }

    /// <summary>
    /// Subclasses can override this to change how a member is turned into a set component; by
    /// default the slicer filter provider resolves it against the source sets.
    /// </summary>
    protected virtual ISetComponent SetComponentForMember(IPelvazoMember pelvazoMember, SetList sourceSets)
    {
      return SlicerFilterProvider.GetSlicerMember(pelvazoMember, sourceSets);
    }

    /// <summary>
    /// Builds an empty slicer over the distinct dimensionality of the source sets.
    /// </summary>
    protected static ISet EmptySlicerFilter(IEnumerable<ISet> sourceSets)
    {
      // Duplicate hierarchies across the source sets are collapsed, so each one appears once in
      // the empty slicer.
      return SlicerExtensions.EmptySlicer(sourceSets.SelectMany(s => s.Dimensionality).Distinct().ToList());
    }
  }
}
