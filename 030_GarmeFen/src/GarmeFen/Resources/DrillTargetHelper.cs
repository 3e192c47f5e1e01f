/*
 * Builds the single SetList of filter sets that a drill target receives for one cube connection,
 * starting either from filter providers or from a filter list plus a slicer. Incoming sets are
 * split into layers wherever an explicit sub-cube filter appears, then expanded, conflict-resolved
 * and stripped of slicer parameter flags and top-level measures. CollapseFilterStack then merges
 * the layers into one list, wrapping layers in sub-cube filters. ResourceSwitch flags change the
 * order of context snapshotting, whether time-context layers are dropped, and whether conflicting
 * filters move onto slicers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Drillthrough;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources
{
  public static class DrillTargetHelper
  {
    /// <summary>
    /// Gathers every provider's filter components for the connection's database name, splits their
    /// sets into sub-cube layers, drops empty layers and passes clones of the rest on.
    /// </summary>
    public static SetList GetSetsForConnection(ICubeConnectionInfo connection, IEnumerable<IFilterProvider> filterProviders, bool targetIsPersisted)
    {
      var slicerFilters = filterProviders
        .SelectMany(provider => provider.FilterComponentsForCatalog(connection.DatabaseName))
        .Select(f => f.Sets)
        .ExtractSubCubeFiltersIntoLayers()
        .Where(sl => sl.Sets.Any())
        .Select(sl => sl.Clone())
        .ToArray();
      return GetSetsForConnection(connection, targetIsPersisted, slicerFilters);
    }

    /// <summary>
    /// With DrillThroughTimeContextReorder on, each filter is snapshotted against its predecessors
    /// and formula-expanded before precedence is applied. With it off, precedence is applied first
    /// and the snapshot context comes from the original order.
    /// </summary>
    public static SetList GetSetsForConnectionAndPopulateSlicers(
        ICubeConnectionInfo connection,
        IReadOnlyList<IFilter> filters,
        Slicers.Slicer slicer,
        bool targetIsPersisted,
        bool addConflictingFiltersAsHiddenSlicers)
    {
      IReadOnlyList<SetList> finalFilters;
      if (ResourceSwitch.DrillThroughTimeContextReorder.Enabled)
      {
        // Wrapping order is ContextSnapshottingFilter inside FormulaExpandingFilter, and
        // precedence is applied over the wrapped filters.
        var preparedFilters = FilterComponentPrecedence.ApplyFilterPrecedence(SnapshotContext(filters, filters, connection).Select(f => new FormulaExpandingFilter(connection, f)));
        var usedInFilters = new Slicers.DrillSlicerGenerator(connection).GenerateSlicers(preparedFilters, slicer, null);

        // expandFormulas is false on this path because each filter is already wrapped in
        // FormulaExpandingFilter above.
        finalFilters = PrepareRegularFiltersForDrillAcross(connection, usedInFilters, false);
      }
      else
      {
        // Runs the whole expand-and-collapse path once only to read the dimensionality of
        // FormulaConversion template parts in its result. That list goes to the slicer generator,
        // which gets null in the other branch.
        var filterDimensionUniqueNames = GetSetsForConnection(connection, targetIsPersisted, GetFilterSets(filters)).RecurseOnQueryPart(qp => qp.IsSystemTemplate(SystemResources.FormulaConversion)).Dimensionality().ToList();

        var slicerAwareFilters = SnapshotContext(FilterComponentPrecedence.ApplyFilterPrecedence(filters), filters, connection);
        var usedInFilters = new Slicers.DrillSlicerGenerator(connection).GenerateSlicers(slicerAwareFilters, slicer, filterDimensionUniqueNames);
        finalFilters = PrepareRegularFiltersForDrillAcross(connection, usedInFilters, true);
      }

      // Conflicting filters move onto hidden slicers here only when the caller asks and
      // ConflictingFiltersAfterSlicers is off.
      if (addConflictingFiltersAsHiddenSlicers && !ResourceSwitch.ConflictingFiltersAfterSlicers.Enabled)
      {
        finalFilters = SplitConflictingFiltersOntoSlicers(slicer, connection, finalFilters);
      }

      return CollapseFilterStack(targetIsPersisted, finalFilters, connection.GetCubeDef());
    }

    /// <summary>
    /// Each filter's context is what Before returns for it from filtersForContext. In the
    /// non-reorder branch the two arguments differ: filters is precedence-ordered, while the
    /// context list keeps the caller's order.
    /// </summary>
    private static IReadOnlyCollection<IFilter> SnapshotContext(IEnumerable<IFilter> filters, IReadOnlyCollection<IFilter> filtersForContext, ICubeConnectionInfo connection)
    {
      return filters.Select(f => new Query.Filters.ContextSnapshottingFilter(f, connection, filtersForContext.Before(f))).ToList();
    }

    /// <summary>
    /// Every step mutates filterSets in place, so their order matters.
    /// </summary>
    private static IReadOnlyList<SetList> PrepareRegularFiltersForDrillAcross(ICubeConnectionInfo connection, IEnumerable<IFilter> filters, bool expandFormulas)
    {
      var filterSets = filters.GetFilterSets();

      if (expandFormulas)
      {
        var formulaContainersToExplode = QueryHelper.GetTopLevelFormulaContainerGuids(filterSets, Array.Empty<string>(), filterSets, true, false);

        filterSets.ForEach(sl => QueryHelper.ReplaceNumericFunctionsInSetLists(connection, sl, formulaContainersToExplode));
      }

      // Conflicts are resolved before time-context layers are removed and before slicer flags are
      // cleared, so the resolver still sees those parts.
      new DrillThroughFilterConflictResolver(connection, new DimensionalityCalculationService()).ResolveConflicts(filterSets);

      if (ResourceSwitch.NoDrillThroughTimeContextFilters.Enabled)
      {
        RemoveTimeContextFilters(filterSets);
      }

      filterSets.ForEach(ClearSlicerParameters);
      filterSets.ForEach(TopLevelMeasureRemover.Apply);
      return filterSets;
    }

    private static void RemoveTimeContextFilters(List<SetList> filterSets)
    {
      // A layer is removed when SingleOrDefaultIfMore yields a TimeContextSetFilter template; a
      // null result keeps the layer, because null == true is false.
      filterSets.RemoveAll(s => s.Sets.SingleOrDefaultIfMore()?.IsSystemTemplate(SystemResources.TimeContextSetFilter) == true);
    }

    /// <summary>
    /// Sets whose dimensions overlap the slicer's hierarchy dimensions are removed from each layer
    /// and grouped by dimensionality, and each group is wrapped in its own sub-cube filter. The
    /// incoming SetLists are modified. Example: a layer holding sets on Time and Product, with a
    /// slicer over Time, loses the Time set to the slicer and keeps Product.
    /// </summary>
    private static List<SetList> SplitConflictingFiltersOntoSlicers(Slicers.Slicer slicer, ICubeConnectionInfo connection, IReadOnlyList<SetList> filters)
    {
      var cube = connection.GetCubeDef();

      var slicerQuery = slicer.GetAvailableSetQuery(connection.Key());
      var slicerDimensions = cube.GetDimensionUniqueNamesForHierarchies(slicerQuery.Layers.Dimensionality);

      var conflictingFiltersAsSlicers = new List<ISet>();

      foreach (var filterContextLayer in filters)
      {
        var conflictingSets = filterContextLayer.Sets.Where(s => cube.GetDimensionUniqueNamesForHierarchies(s.Dimensionality).Intersect(slicerDimensions).Any()).ToList();
        conflictingFiltersAsSlicers.AddRange(
          conflictingSets.GroupByDimensionality().Select(g =>
          {
            return SystemTemplate.SubCubeFilter(
              new SetList(g),
              g.WrapperCaption(connection.GetCubeDef()));
          })
        );
        // conflictingSets was materialized with ToList, so removing from Sets here does not alter
        // the groups built above.
        filterContextLayer.Sets.RemoveAll(s => conflictingSets.Contains(s));
      }

      // Inserting at index 0 puts the moved filters ahead of the slicer's existing sets, in layer
      // order.
      slicerQuery.Layers.Sets.InsertRange(0, conflictingFiltersAsSlicers);
      // Layers emptied by the move are dropped.
      return filters.Where(f => f.Sets.Any()).ToList();
    }

    /// <summary>
    /// Uses the same split, skip-empty and clone pipeline as the provider overload, applied to the
    /// sets of each filter.
    /// </summary>
    internal static List<SetList> GetFilterSets(this IEnumerable<IFilter> filters)
    {
      return filters.SelectMany(f => f.Sets.ToEnumerable()).ExtractSubCubeFiltersIntoLayers().Where(sl => sl.Sets.Any()).Select(sl => sl.Clone()).ToList();
    }

    /// <summary>
    /// A FilterByCalculationException is rethrown in its ForDrillThrough form; other exceptions
    /// pass through unchanged.
    /// </summary>
    private static SetList GetSetsForConnection(ICubeConnectionInfo connection, bool targetIsPersisted, IReadOnlyList<SetList> drillAcrossFilters)
    {
      try
      {
        return TryGetSetsForConnection(connection, targetIsPersisted, drillAcrossFilters);
      }
      catch (FilterByCalculationException ex)
      {
        throw ex.ForDrillThrough();
      }
    }

    /// <summary>
    /// Unlike PrepareRegularFiltersForDrillAcross, slicer flags and top-level measures are cleared
    /// once, on the collapsed result rather than per layer.
    /// </summary>
    private static SetList TryGetSetsForConnection(ICubeConnectionInfo connection, bool targetIsPersisted, IReadOnlyList<SetList> drillAcrossFilters)
    {
      IReadOnlyList<SetList> preConflictResolutionFilters = QueryHelper.ExpandFiltersForDrillthroughOrSubCubing(connection, drillAcrossFilters, Array.Empty<string>(), false, true);

      SetList setsForConnection = CollapseFilterStack(targetIsPersisted, preConflictResolutionFilters, connection.GetCubeDef());

      ClearSlicerParameters(setsForConnection);
      TopLevelMeasureRemover.Apply(setsForConnection);
      return setsForConnection;
    }

    /// <summary>
    /// Empty layers are dropped first, so "last" means the last non-empty layer. Example: with
    /// non-empty layers A, B and C and no persisted target, the result is SubCubeFilter(A),
    /// SubCubeFilter(B), then C's own sets. A persisted target gets three wrappers, and empty input
    /// gives an empty SetList.
    /// </summary>
    private static SetList CollapseFilterStack(bool targetIsPersisted, IReadOnlyList<SetList> drillAcrossFilters, Pelvazo.Query.CubeModel.ICubeDefinition cubeDefinition)
    {
      var nonEmptyFilters = drillAcrossFilters.Where(f => f.Sets.Any()).ToList();
      return new SetList(nonEmptyFilters.SelectMany((setList, i) =>
      {
        if (targetIsPersisted || i != nonEmptyFilters.Count - 1)
        {
          return new SerializableUnknownTypeList<ISet>
          {
            SystemTemplate.SubCubeFilter(setList, setList.Sets.WrapperCaption(cubeDefinition))
          };
        }

        return setList.Sets;
      }));
    }

    private static void ClearSlicerParameters(SetList setsForConnection)
    {
      // Sets IsSlicerParameter to false on every part the traversal visits.
      QueryPartTraversal.RecurseOnQuery(setsForConnection, null, null, (IQueryPart qp) => { qp.IsSlicerParameter = false; }, null, null, out _);
    }

    #region Sub Cube

    /// <summary>
    /// Each input yields its extracted sub-cube layers followed by its remainder, which may be
    /// empty; callers drop empty layers afterwards.
    /// </summary>
    public static List<SetList> ExtractSubCubeFiltersIntoLayers(this IEnumerable<SetList> filtersSnapshot) => filtersSnapshot.Select(CloneIfContainsExplicitSubCubes).SelectMany(ExtractExplicitSubCubes).ToList();

    private static SetList CloneIfContainsExplicitSubCubes(SetList filters)
    {
      // Extraction removes parts from the list it receives, so a list is cloned only when
      // something will actually be removed.
      return !GetExplicitSubCubeFilters(filters).Any() ? filters : filters.Clone();
    }

    private static IEnumerable<IQueryPart> GetExplicitSubCubeFilters(SetList filter)
    {
      return filter.RecurseOnQuery(qp => qp.IsSubCubeFilter(), null, null, null, null, out _);
    }

    /// <summary>
    /// Each sub-cube filter found becomes its own layer in traversal order and is removed from
    /// filter by Guid. The remainder is appended last, where CollapseFilterStack may inline it.
    /// </summary>
    private static IEnumerable<SetList> ExtractExplicitSubCubes(SetList filter)
    {
      var filterLayers = new List<SetList>();
      filter.RecurseOnQuery(null, null, null, (IQueryPart qp, bool cr) =>
      {
        if (qp.IsSubCubeFilter())
        {
          filterLayers.Add(ExtractSubCubeFilterSetList(qp));
          MdxQuery.SafeRemove(filter, iqp => iqp.Guid == qp.Guid, null);
        }

        return cr;
      }, null, out _);

      filterLayers.Add(filter);
      return filterLayers;
    }

    /// <summary>
    /// Only SubCubeFilter system templates contribute sets, taken from the template's default
    /// field, which is cast to SetList. Any other sub-cube part gives an empty SetList.
    /// </summary>
    private static SetList ExtractSubCubeFilterSetList(IQueryPart set)
    {
      var result = new SetList();
      if (set.IsSystemTemplate(SystemResources.SubCubeFilter))
      {
        var setTemplateInstance = (SetTemplateInstance)set;
        result.Sets.AddRange(((SetList)setTemplateInstance.GetInstanceValue(setTemplateInstance.TemplateInstance.DefaultField)).Sets);
      }
      return result;
    }

    #endregion
  }
}
