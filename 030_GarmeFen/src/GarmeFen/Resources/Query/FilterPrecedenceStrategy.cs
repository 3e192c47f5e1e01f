/*
 * Defines the ordered rules that decide which of several filters on one hierarchy wins and which
 * others it overrides. Each rule pairs a finder (first or last match), a condition and a selector
 * of filters to override, and its array position is its rank, lower being stronger. Collection
 * order matters: earlier filters count as upper and later ones as lower. Subclasses supply how to
 * read precedence type, visibility group and time-context need from their filter type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using static System.Array;

namespace GarmeFen.Resources.Query;

public abstract class FilterPrecedenceStrategy<T>(IReadOnlyCollection<T> allFilters, string hierarchy)
    where T : class
{
    protected abstract FilterPrecedenceType GetFilterPrecedenceType(T f);
    protected abstract Guid VisibilityGroupId(T f);
    protected abstract bool RequiresTimeContext(T f);

    protected string Hierarchy { get; } = hierarchy;

    /// <summary>
    /// Rebuilt on every access, including each Precedence call; the last rule accepts any filter,
    /// so every filter gets a rank.
    /// </summary>
    protected PrecedenceRule[] PrecedenceRules =>
    [
        //Measure filter takes precedence at the bottom level
        Rule(Any, MeasureFilterAtBottomLevel, UpperFilters),
        Rule(Lowest, RequiresTimeContext, UpperFilters),
        Rule(Lowest, PreFilteredFilter, LowerFilters),
        Rule(Highest, VisibleSlicer, LowerFilters),
        Rule(Highest, VisibleRegularFilter, LowerFilters),
        Rule(Highest, HiddenSlicer, LowerFilters),
        Rule(Highest, HiddenRegularFilter, LowerFilters),
        Rule(Any, TimeContext, None),
        Rule(Any, Filter, None)
    ];

    private bool MeasureFilterAtBottomLevel(T f)
    {
        // Only the last filter in the collection qualifies, and only on the measures hierarchy.
        return f == allFilters.Last() && Hierarchy == "[Measures]";
    }

    private bool PreFilteredFilter(T f)
    {
        return GetFilterPrecedenceType(f) == FilterPrecedenceType.UserQueryPreFilter;
    }

    private bool VisibleSlicer(T f)
    {
        return !IsHiddenFilter(f) && GetFilterPrecedenceType(f) == FilterPrecedenceType.Slicer;
    }

    private bool VisibleRegularFilter(T f)
    {
        return !IsHiddenFilter(f) && GetFilterPrecedenceType(f) == FilterPrecedenceType.Regular;
    }

    private bool HiddenSlicer(T f)
    {
        return IsHiddenFilter(f) && GetFilterPrecedenceType(f) == FilterPrecedenceType.Slicer;
    }

    private bool HiddenRegularFilter(T f)
    {
        return IsHiddenFilter(f) && GetFilterPrecedenceType(f) == FilterPrecedenceType.Regular;
    }

    private bool TimeContext(T f)
    {
        return GetFilterPrecedenceType(f) == FilterPrecedenceType.TimeContext;
    }

    private static bool Filter(T f)
    {
        return true;
    }

    protected int Precedence(T filter)
    {
        // Index of the first rule whose condition the filter meets; a hidden slicer that meets
        // none of the earlier conditions ranks 5.
        return PrecedenceRules.IndexOf(c => c.Condition(filter));
    }

    private static PrecedenceRule Rule(Func<Func<T, bool>, T> end, Func<T, bool> condition,
        Func<T, IEnumerable<T>> removalCandidates)
    {
        return new PrecedenceRule(end, condition, removalCandidates);
    }

    [DebuggerDisplay("{Find.Method.Name} {Condition.Method.Name}, remove {RemovalCandidates.Method.Name}")]
    protected record PrecedenceRule(Func<Func<T, bool>, T> Find, Func<T, bool> Condition,
        Func<T, IEnumerable<T>> RemovalCandidates);

    private bool IsHiddenFilter(T filter)
    {
        // The visible group is the first non-empty group id in collection order; every filter with
        // another id counts as hidden.
        return allFilters.Select(VisibilityGroupId).FirstOrDefault(g => g != Guid.Empty) != VisibilityGroupId(filter);
    }

    private T Any(Func<T, bool> condition)
    {
        return allFilters.FirstOrDefault(condition);
    }

    private T Highest(Func<T, bool> condition)
    {
        return allFilters.FirstOrDefault(condition);
    }

    private T Lowest(Func<T, bool> condition)
    {
        return allFilters.LastOrDefault(condition);
    }

    private IEnumerable<T> UpperFilters(T fromFilter)
    {
        return allFilters.Before(fromFilter);
    }

    private IEnumerable<T> LowerFilters(T fromFilter)
    {
        return allFilters.After(fromFilter);
    }

    private static IEnumerable<T> None(T fromFilter)
    {
        return Empty<T>();
    }
}
