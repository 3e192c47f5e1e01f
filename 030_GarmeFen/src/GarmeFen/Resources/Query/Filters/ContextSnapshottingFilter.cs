/*
 * Wraps another filter and passes most members straight through, but rebuilds its Sets and
 * SlicerSets on every read. Each read collects the sets of the filters given at construction, adds
 * the inner filter's sets after them, and hands both to a TimeContextSnapshotterAndContextRemover
 * built from the connection's cube definition. The preceding filters are copied into a list once,
 * in the constructor, so later changes to the source sequence do not reach this filter.
 */
namespace GarmeFen.Resources.Query.Filters;

using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Drillthrough;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using static Pelvazo.Collections.CollectionExtensions;

internal class ContextSnapshottingFilter : IFilter
{
  private IFilter _inner;
  private ICubeConnectionInfo _connection;
  private readonly IReadOnlyCollection<IFilter> _precedingFiltersForContext;

  public ContextSnapshottingFilter(IFilter inner, ICubeConnectionInfo connection, IEnumerable<IFilter> precedingFiltersForContext)
  {
    _inner = inner;
    _connection = connection;
    _precedingFiltersForContext = precedingFiltersForContext.ToList();
  }

  public IEnumerable<string> Dimensionality => _inner.Dimensionality;
  public FilterPrecedenceType FilterPrecedenceType => _inner.FilterPrecedenceType;
  public Guid VisibilityGroup { get => _inner.VisibilityGroup; set => _inner.VisibilityGroup = value; }
  public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection) => _inner.ComponentCaptions(hierarchy, cubeDefinition, connection);
  /// <summary>
  /// Nothing is cached: each access to Sets or SlicerSets runs the snapshot again.
  /// </summary>
  public SetList Sets => this.SnapshotContext(_inner.Sets);
  public SetList SlicerSets => this.SnapshotContext(_inner.SlicerSets);
  public IReadOnlyList<ISliceGroup> SliceGroups => _inner.SliceGroups;
  public bool RequiresTimeContext => _inner.RequiresTimeContext;

  private SetList SnapshotContext(SetList sets)
  {
    // The inner sets are appended last, so they follow the preceding filters' sets in the context
    // list.
    var precedingSliceSetsForContext = DrillTargetHelper.GetFilterSets(this._precedingFiltersForContext).Append(sets).ToList();
    var cubeDef = CubeDefinitionFactory.GetCubeDef(_connection);
    // One set list goes in as a single-item sequence, and Single expects exactly one result back;
    // any other count throws.
    return new TimeContextSnapshotterAndContextRemover(cubeDef, false).SnapshotAndRemove(sets.ToEnumerable(), precedingSliceSetsForContext).Single();
  }

}
