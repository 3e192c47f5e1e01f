/*
 * Simplifies a tree of filter clauses and groups by pulling nested groups up into their parent
 * wherever that keeps the same meaning. FlattenGroup first flattens each child group recursively
 * through GetFlattenedChildren, then splits the children into plain clauses and groups.
 * FindGroupsToLevel and ChildrenIsSingleGroup decide which child groups dissolve into the parent.
 * The result is always a new ClauseGroup; the input is not modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Registered with Autofac as one shared instance behind IDefaultFilterFlattener; the class holds
/// no state, so sharing it needs no care.
/// </summary>
[SingleInstance(As = new []
{
  typeof (IDefaultFilterFlattener)
})]
public class DefaultFilterFlattener : 
  IDefaultFilterFlattener
{
  // Example: And(a, Or(b), And(c, d), Or(e, f), Or()) becomes And(a, b, c, d, Or(e, f)); the
  // one-child Or and the same-operator And dissolve, the empty Or is dropped.
  public ClauseGroup<IDefaultClause> FlattenGroup(
    ClauseGroup<IDefaultClause> clauseGroup)
  {
    DefaultFilterFlattener.GroupChildren groupChildren = this.GetFlattenedChildren(clauseGroup);
    // Decided on already-flattened children, so a group that collapsed to a single child can still
    // be leveled here.
    IReadOnlyList<ClauseGroup<IDefaultClause>> groupsToLevel = DefaultFilterFlattener.FindGroupsToLevel(clauseGroup.LogicalOperator, groupChildren);
    // Children are ordered as own clauses first, then the children of leveled groups, then the
    // remaining non-empty groups kept nested; the Except stops a leveled group from also appearing
    // as itself.
    IEnumerable<IFilterNode<IDefaultClause>> flattenedChildren = groupChildren.Clauses.Concat<IFilterNode<IDefaultClause>>(groupsToLevel.SelectMany<ClauseGroup<IDefaultClause>, IFilterNode<IDefaultClause>>(g => g.Children)).Concat<IFilterNode<IDefaultClause>>((IEnumerable<IFilterNode<IDefaultClause>>) groupChildren.Groups.Where<ClauseGroup<IDefaultClause>>(g => g.Children.Any<IFilterNode<IDefaultClause>>()).Except<ClauseGroup<IDefaultClause>>(groupsToLevel));
    // When the only child is one group, that group replaces the parent wholesale, so its operator
    // wins; Or(And(a, b)) becomes And(a, b).
    return new ClauseGroup<IDefaultClause>(DefaultFilterFlattener.ChildrenIsSingleGroup(groupChildren) ? groupChildren.Groups.Single<ClauseGroup<IDefaultClause>>().LogicalOperator : clauseGroup.LogicalOperator, (IReadOnlyList<IFilterNode<IDefaultClause>>) flattenedChildren.ToList<IFilterNode<IDefaultClause>>());
  }

  private static IReadOnlyList<ClauseGroup<IDefaultClause>> FindGroupsToLevel(
    LogicalOperator parentOperator,
    DefaultFilterFlattener.GroupChildren groupChildren)
  {
    // A lone child group is always leveled whatever its operator; otherwise only groups sharing
    // the parent's operator or holding exactly one child are, since either keeps the logic
    // unchanged.
    return !DefaultFilterFlattener.ChildrenIsSingleGroup(groupChildren) ? (IReadOnlyList<ClauseGroup<IDefaultClause>>) groupChildren.Groups.Where<ClauseGroup<IDefaultClause>>(g => g.LogicalOperator == parentOperator || g.Children.IsSingular<IFilterNode<IDefaultClause>>()).ToList<ClauseGroup<IDefaultClause>>() : groupChildren.Groups;
  }

  private static bool ChildrenIsSingleGroup(
    DefaultFilterFlattener.GroupChildren groupChildren)
  {
    // True only when there is exactly one child group and no direct clauses beside it.
    return groupChildren.Groups.IsSingular<ClauseGroup<IDefaultClause>>() && groupChildren.Clauses.None();
  }

  private DefaultFilterFlattener.GroupChildren GetFlattenedChildren(
    ClauseGroup<IDefaultClause> clauseGroup)
  {
    List<ClauseGroup<IDefaultClause>> childGroups = DefaultFilterFlattener.GetChildGroups(clauseGroup).ToList<ClauseGroup<IDefaultClause>>();
    List<IDefaultClause> clauses = DefaultFilterFlattener.GetChildClauses(clauseGroup).ToList<IDefaultClause>();
    // Each child group goes back through FlattenGroup before the parent decides anything, giving a
    // depth-first pass that collapses deep chains in one call.
    return new DefaultFilterFlattener.GroupChildren(childGroups.Select<ClauseGroup<IDefaultClause>, ClauseGroup<IDefaultClause>>(new Func<ClauseGroup<IDefaultClause>, ClauseGroup<IDefaultClause>>(this.FlattenGroup)).ToList<ClauseGroup<IDefaultClause>>(), clauses.ToList<IDefaultClause>());
  }

  private static IEnumerable<ClauseGroup<IDefaultClause>> GetChildGroups(
    ClauseGroup<IDefaultClause> clauseGroup)
  {
    // Match sends clauses to null and groups to themselves, and NotNull drops the nulls;
    // GetChildClauses does the mirror image.
    return clauseGroup.Children.Select<IFilterNode<IDefaultClause>, ClauseGroup<IDefaultClause>>(c => c.Match<IDefaultClause, ClauseGroup<IDefaultClause>>(clause => (ClauseGroup<IDefaultClause>) null, group => group)).NotNull<ClauseGroup<IDefaultClause>>();
  }

  private static IEnumerable<IDefaultClause> GetChildClauses(
    ClauseGroup<IDefaultClause> clauseGroup)
  {
    return clauseGroup.Children.Select<IFilterNode<IDefaultClause>, IDefaultClause>(c => c.Match<IDefaultClause, IDefaultClause>(clause => clause, group => (IDefaultClause) null)).NotNull<IDefaultClause>();
  }

  private class GroupChildren(
    IReadOnlyList<ClauseGroup<IDefaultClause>> groups,
    IReadOnlyList<IFilterNode<IDefaultClause>> clauses)
  {
    public IReadOnlyList<ClauseGroup<IDefaultClause>> Groups { get; } = groups;

    public IReadOnlyList<IFilterNode<IDefaultClause>> Clauses { get; } = clauses;
  }
}
