/*
 * Resolves conflicts between filters on the same hierarchy, using the rule order from
 * FilterPrecedenceStrategy. ApplyFilterPrecedence wraps each filter in a FilteredFilter and lets
 * SuppressWithPrecedence mark losers per hierarchy. It then unwraps them: emptied filters vanish,
 * untouched ones return as the original instance and partly suppressed ones return as the wrapper.
 * FilterWithPrecedence only reports the winning filter for one hierarchy and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query;

public static class FilterComponentPrecedence
{
    public static IReadOnlyList<IFilter> ApplyFilterPrecedence(this IEnumerable<IFilter> filters)
    {
        var results = filters.Select(f => new FilteredFilter(f)).ToList();
        // Hierarchies are collected before any suppression, and each pass adds only its own
        // hierarchy, so the group chosen for a hierarchy is unaffected by earlier passes.
        foreach (var hierarchy in results.SelectMany(f => f.Dimensionality).Distinct().ToList())
            new SuppressWithPrecedence(results.Where(f => f.Dimensionality.Contains(hierarchy)).ToList(),
                hierarchy).ApplyPrecedence();
        return results.SelectMany(f => f.ResultingFilter).ToList();
    }

    public static IFilter FilterWithPrecedence(this IEnumerable<IFilter> filters, string hierarchy)
    {
        return new HighestPrecedence(filters.Where(f => f.Dimensionality.Contains(hierarchy)).ToList(), hierarchy)
            .FilterWithPrecedence();
    }

    private class HighestPrecedence(IReadOnlyCollection<IFilter> allFilters, string hierarchy)
        : FilterPrecedenceStrategy<IFilter>(allFilters, hierarchy)
    {
        public IFilter FilterWithPrecedence()
        {
            // The first rule in order that finds a filter wins. The catch-all last rule matches
            // anything, so null comes back only when no filter spans the hierarchy.
            return PrecedenceRules.Select(rule => rule.Find(rule.Condition)).NotNull().FirstOrDefault();
        }

        protected override FilterPrecedenceType GetFilterPrecedenceType(IFilter f)
        {
            return f.FilterPrecedenceType;
        }

        protected override Guid VisibilityGroupId(IFilter f)
        {
            return f.VisibilityGroup;
        }

        protected override bool RequiresTimeContext(IFilter f)
        {
            // The time-context rule therefore never picks a winner here.
            return false;
        }
    }

    private class SuppressWithPrecedence(IReadOnlyCollection<FilteredFilter> allFilters, string hierarchy)
        : FilterPrecedenceStrategy<FilteredFilter>(allFilters, hierarchy)
    {
        public void ApplyPrecedence()
        {
            foreach (var rule in PrecedenceRules)
            {
                var matchingFilter = rule.Find(rule.Condition);
                if (matchingFilter != null)
                    SuppressConflictingFilters(matchingFilter, rule);
            }
        }

        private void SuppressConflictingFilters(FilteredFilter matchingFilter, PrecedenceRule rule)
        {
            // Only candidates whose own best rule ranks at or below this one are suppressed. For a
            // visible slicer (rank 3), a later filter ranked 4 as visible regular is suppressed,
            // but a later pre-filter (rank 2) is kept.
            var rulePrecedence = PrecedenceRules.IndexOf(rule);
            rule.RemovalCandidates(matchingFilter)
                .Where(f => Precedence(f) >= rulePrecedence)
                .ForEach(f => f.SuppressedHierarchies.Add(Hierarchy));
        }

        protected override FilterPrecedenceType GetFilterPrecedenceType(FilteredFilter f)
        {
            return f.FilterPrecedenceType;
        }

        protected override Guid VisibilityGroupId(FilteredFilter f)
        {
            return f.VisibilityGroup;
        }

        protected override bool RequiresTimeContext(FilteredFilter f)
        {
            // With the switch on, a filter already suppressed for this hierarchy no longer counts
            // as needing time context; otherwise the check looks at its sets' templates.
            return ResourceSwitch.DrillThroughTimeContextReorder.Enabled
                ? !f.SuppressedHierarchies.Contains(Hierarchy) && f.RequiresTimeContext
                : f.Sets.ContainsTemplateRequiringTimeContext();
        }
    }
}
