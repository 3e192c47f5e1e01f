/*
 * Turns a multi-select slicer's selection tree into one filter set over the given source sets.
 * Top-level member templates are handled apart from the other source sets. The other sets go
 * through a system slicer-selection template built from the selected nodes, and each member
 * template is kept, dropped or replaced by selection sets. Each selected node becomes a set, and a
 * node with children becomes its subtree minus those children. The parts are joined, and they are
 * wrapped in a custom set only when there is more than one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Resources.Slicers;

class MultiSelectTreeSlicerFilterBuilder : TreeSlicerFilterBuilder
{
    /// <summary>
    /// Returns null when there are no source sets and the empty slicer filter when nothing is
    /// selected. Past those checks, both kinds of source set add their parts.
    /// </summary>
    public override ISet? BuildFilterSet(ICubeDefinition cubeDef, IReadOnlyCollection<ISet> sourceSets, SelectionTree selectionTree)
    {
        if (sourceSets.None())
        {
            return null;
        }

        if (selectionTree.NothingSelected)
        {
            return EmptySlicerFilter(sourceSets);
        }

        var sets = IntersectNonMemberTemplateSelectionsWithSourceSets(cubeDef, sourceSets, selectionTree)
            .Concat(SelectedMemberTemplates(sourceSets, selectionTree))
            .ToArray();

        return sets.IsSingular() ? sets.Single() : QueryPart.WrapInCustomSet(sets);
    }

    IEnumerable<ISet> IntersectNonMemberTemplateSelectionsWithSourceSets(ICubeDefinition cubeDef, IReadOnlyCollection<ISet> sourceSets, SelectionTree selectionTree)
    {
        // Only non-member-template sets are used here. A root node whose member has a Pelvazo
        // unique name is kept only if that member comes from one of these sets, and other names
        // pass through.
        var setList = new SetList(SliceGroupQueryEvaluator.ExceptTopLevelMemberTemplates(sourceSets));
        var nodesToSelect = ExceptSelectionsFromOutsideSetList(selectionTree.RootNodes, setList).ToList();
        if (nodesToSelect.Any())
        {
            // The switch picks the template. V2 takes the set list as it is, and V1 takes the sets
            // expanded for the nodes to select. Both get the same selection sets.
            if (ResourceSwitch.SlicerFilterGranularityAdjustment.Enabled)
            {
                yield return SystemTemplate.SlicerSelectionV2(setList, SelectionSets(selectionTree, nodesToSelect, setList));
            }
            else
            {
                yield return SystemTemplate.SlicerSelectionV1(SourceSetsWithExpansions(setList, nodesToSelect), SelectionSets(selectionTree, nodesToSelect, setList));
            }
        }
        else if (selectionTree.BaseSelected && setList.Sets.Any())
        {
            // No root node is left to select, but the base is selected, so everything in the sets
            // except ascendants is yielded. With neither case, nothing is yielded for these sets.
            yield return SystemTemplate.ExceptAscendants(setList);
        }
    }

    private IEnumerable<ISet> SelectedMemberTemplates(IReadOnlyCollection<ISet> sourceSets, SelectionTree selectionTree)
    {
        var memberTemplates = new SetList(SliceGroupQueryEvaluator.TopLevelMemberTemplates(sourceSets));
        // With the base selected, root nodes act as deselections and each template without one is
        // kept whole. Otherwise each selected node whose member lies in a template becomes its own
        // selection set.
        return selectionTree.BaseSelected
            ? NotDeselected(memberTemplates, selectionTree.RootNodes)
            : SelectionsForMembersInSets(selectionTree.SelectedNodes, memberTemplates).Select(node => SelectionSet(node, memberTemplates));
    }

    // Return member templates from source sets except those that have selections underneath their nodes
    static IEnumerable<ISet> NotDeselected(SetList memberTemplates, IReadOnlyCollection<SelectionNode> deselections)
    {
        return memberTemplates.Sets.Where(set => SelectionsForMembersInSets(deselections, new SetList(set)).None());
    }

    static IEnumerable<SelectionNode> SelectionsForMembersInSets(IEnumerable<SelectionNode> nodes, SetList sourceSets)
    {
        return nodes.Where(node => ContainsPelvazoMember(sourceSets, node.Member));
    }

    SetList SelectionSets(SelectionTree selectionTree, IReadOnlyList<SelectionNode> rootNodes, SetList sourceSets)
    {
        // Selected nodes from outside the set list are dropped. With the base selected and roots
        // present, the root level minus the root nodes is appended as one more set.
        var selectionSets = ExceptSelectionsFromOutsideSetList(selectionTree.SelectedNodes, sourceSets).Select(node => SelectionSet(node, sourceSets));
        return new SetList(selectionTree.BaseSelected && rootNodes.Any() ? selectionSets.Append(RootSelectionSet(rootNodes, sourceSets)) : selectionSets);
    }

    static IEnumerable<SelectionNode> ExceptSelectionsFromOutsideSetList(IEnumerable<SelectionNode> nodes, SetList sourceSets)
    {
        return nodes.Where(node => !QueryPart.IsPelvazoMemberUniqueName(node.Member.UniqueName) || ContainsPelvazoMember(sourceSets, node.Member));
    }

    ISet RootSelectionSet(IReadOnlyList<SelectionNode> rootSelectionNodes, SetList sourceSets)
    {
        // Only the first root node's level is read, so all root nodes are taken to share that
        // level. The caller reaches this only when rootNodes.Any() holds.
        var member = rootSelectionNodes.First().Member;
        return Except(LevelOf(member), SetListForNodes(rootSelectionNodes, sourceSets));
    }

    static bool ContainsPelvazoMember(SetList sourceSets, IPelvazoMember member)
    {
        // The owning query part is looked up by the GUID in the member's unique name. A name with
        // no GUID, or a GUID that matches no set, gives false.
        return QueryPart.SourceQueryPartGuid(member.UniqueName) is { } guid && QueryPart.FindQueryPart(sourceSets.Sets, guid) is not null;
    }

    ISet SelectionSet(SelectionNode node, SetList sourceSets)
    {
        // A leaf stands for its member alone, and a node with children stands for its subtree
        // minus them.
        if (node.Children.None())
        {
            return QueryPart.ToSet(SetComponentForNodeMember(node, sourceSets));
        }

        return SubtractChildrenFromParent(node, sourceSets);
    }

    ISet SubtractChildrenFromParent(SelectionNode node, SetList sourceSets)
    {
        var nodeMember = SetComponentForNodeMember(node, sourceSets);
        // The distance is the level gap to the first child, and all children are taken to sit on
        // that level. For example, a node at level 1 with children at level 3 gives 2, so
        // descendants reach the children's level before the children are removed.
        var descendantDistance = node.Children.First().Member.LNum - node.Member.LNum;
        return Except(Descendants(nodeMember, descendantDistance), SetListForNodes(node.Children, sourceSets));
    }

    static SetList LevelOf(IPelvazoMember member)
    {
        // Builds a level-by-index template for the member's hierarchy, with the member's level
        // number given as a numeric formula, and records that hierarchy as the template's
        // dimensionality.
        var query = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.LevelByIndex);
        query.SetInstanceValue("@Hierarchy", new Hierarchy(member.Hierarchy));
        query.SetInstanceValue("@Index", new FormulaMember(new Formula(FormulaType.Numeric, QueryPart.ToQueryPart(member.LNum))));
        query.Dimensionality.Add(member.Hierarchy);
        return new SetList(query);
    }

    static ISet Except(SetList set1, SetList set2)
    {
        var query = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Except);
        query.SetInstanceValue("@Set1", set1);
        query.SetInstanceValue("@Set2", set2);
        // The result's dimensionality comes from the first set only.
        query.Dimensionality.AddRange(set1.Dimensionality);
        return query;
    }

    static SetList Descendants(ISetComponent ascendant, int distance)
    {
        const DescendantsFlag flag = DescendantsFlag.SelfAndBefore | DescendantsFlag.Self | DescendantsFlag.After;
        return new SetList(SystemTemplate.DescendantsToDistance(
            new SetList(QueryPart.ToSet(ascendant)),
            (uint)distance,
            flag));
    }
}
