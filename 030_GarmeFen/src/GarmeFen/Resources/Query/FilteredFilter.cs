/*
 * Wraps a filter and hides from it every hierarchy listed in SuppressedHierarchies, passing
 * everything else through. Dimensionality, captions, sets, slicer sets and slice groups all drop
 * whatever touches a suppressed hierarchy. ResultingFilter then yields nothing if no sets or
 * slicer sets remain, the wrapper if something was suppressed, and otherwise the wrapped filter
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query;

internal class FilteredFilter(IFilter filter, IEnumerable<string> suppressedHierarchies = null) : IFilter
{
    public IList<string> SuppressedHierarchies { get; } = suppressedHierarchies?.ToList() ?? [];

    public Maybe<IFilter> ResultingFilter
    {
        get
        {
            return IsEmpty ? Maybe.None<IFilter>() : SuppressedHierarchies.Any() ? this.Maybe<IFilter>() : filter.Maybe();
        }
    }

    private bool IsEmpty
    {
        get { return Sets.Sets.None() && SlicerSets.Sets.None(); }
    }

    public IEnumerable<string> Dimensionality => filter.Dimensionality.Except(SuppressedHierarchies);
    public FilterPrecedenceType FilterPrecedenceType => filter.FilterPrecedenceType;

    public Guid VisibilityGroup
    {
        get => filter.VisibilityGroup;
        // Writes through to the wrapped filter, so setting it here changes the original.
        set => filter.VisibilityGroup = value;
    }

    public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition,
        ICubeConnectionInfo connection)
    {
        return SuppressedHierarchies.Contains(hierarchy)
            ? Array.Empty<string>()
            : filter.ComponentCaptions(hierarchy, cubeDefinition, connection);
    }

    public SetList Sets => FilteredSets(filter.Sets);
    public SetList SlicerSets => FilteredSets(filter.SlicerSets);

    public IReadOnlyList<ISliceGroup> SliceGroups =>
        filter.SliceGroups.Where(g => NotSuppressed(g.Dimensionality.HierarchyUniqueNames)).ToList();

    public bool RequiresTimeContext => filter.RequiresTimeContext;

    /// <summary>
    /// Rebuilt on each access; a set spanning a suppressed and an unsuppressed hierarchy is dropped
    /// whole, and the copy keeps the wrapper's group and precedence type.
    /// </summary>
    private SetList FilteredSets(SetList sets)
    {
        return new SetList(sets.Sets.Where(s => NotSuppressed(s.Dimensionality)))
            .SetFilterVisibilityGroupId(VisibilityGroup)
            .SetFilterPrecedenceType(FilterPrecedenceType);
    }

    private bool NotSuppressed(IEnumerable<string> dimensionality)
    {
        return dimensionality.Intersect(SuppressedHierarchies).None();
    }
}
