/*
 * Trims set lists one hierarchy at a time by the inherited precedence rules, then drops any set
 * list left with no sets. The hierarchy list is fixed before the loop, so hierarchies are still
 * visited after their set lists are removed.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query;

public class DrillAcrossFilterPrecedence : SetListFilterPrecedence
{
    private readonly IReadOnlyCollection<SetList> _allFilters;

    public static void ApplyDrillAcrossFilterPrecedence(IList<SetList> filtersSnapshot)
    {
        foreach (var hierarchy in filtersSnapshot.SelectMany(list => list.Dimensionality).Distinct().ToList())
        {
            new DrillAcrossFilterPrecedence(filtersSnapshot
                .Where(f => f.Dimensionality.Contains(hierarchy)).ToList(), hierarchy).ApplyPrecedence();

            // Pruning after each hierarchy keeps emptied set lists out of the next hierarchy's
            // group.
            filtersSnapshot.RemoveAll(s => s.Sets.None());
        }
    }

    private DrillAcrossFilterPrecedence(IReadOnlyCollection<SetList> allFilters, string hierarchy) : base(allFilters,
        hierarchy)
    {
        _allFilters = allFilters;
    }

    protected override void RemoveConflictingSets(SetList matchingFilter, PrecedenceRule rule)
    {
        if (!ConflictingSetsAlreadyRemoved(matchingFilter))
            OtherFilters(matchingFilter).ForEach(RemoveConflictingSets);
    }

    /// <summary>
    /// A list whose dimensionality no longer includes the current hierarchy counts as already
    /// handled, and its rivals are left alone.
    /// </summary>
    private bool ConflictingSetsAlreadyRemoved(SetList matchingFilter)
    {
        return !matchingFilter.Dimensionality.Contains(Hierarchy);
    }

    private IEnumerable<SetList> OtherFilters(SetList matchingFilter)
    {
        return _allFilters
            .Except([matchingFilter]);
    }
}
