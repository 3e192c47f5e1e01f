/*
 * Wraps a set list as a filter with a fixed precedence and optional precomputed captions. The
 * constructor stamps the precedence onto the sets, and slicers and slice groups start empty.
 * Dimensionality, visibility group and the time-context flag are all read from the sets.
 */
using System;
using System.Collections.Generic;

using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Filters
{
  public class StaticFilter : IFilter
  {
    private readonly IReadOnlyDictionary<string, IEnumerable<string>> _componentCaptionsByHierarchy;

    public StaticFilter(FilterPrecedenceType filterPrecedenceType, SetList sets,
      IReadOnlyDictionary<string, IEnumerable<string>>? componentCaptionsByHierarchy = null)
    {
      // Without supplied captions, every hierarchy lookup falls back to an empty caption list.
      _componentCaptionsByHierarchy = componentCaptionsByHierarchy ?? new Dictionary<string, IEnumerable<string>>();

      FilterPrecedenceType = filterPrecedenceType;
      Sets = QueryPart.SetFilterPrecedenceType(sets, filterPrecedenceType);
      SlicerSets = new SetList();
      SliceGroups = Array.Empty<ISliceGroup>();
    }

    public IEnumerable<string> Dimensionality => Sets.Dimensionality;
    public FilterPrecedenceType FilterPrecedenceType { get; }

    public Guid VisibilityGroup
    {
      // The visibility group is stored on the sets themselves rather than in a field of this
      // filter.
      get => Sets.GetFilterVisibilityGroupId();
      set => Sets.SetFilterVisibilityGroupId(value);
    }

    public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo? connection)
    {
      // Captions come only from the dictionary given at construction; the cube definition and
      // connection are not consulted.
      return _componentCaptionsByHierarchy.Get(hierarchy) ?? Array.Empty<string>();
    }

    public SetList Sets { get; }
    public SetList SlicerSets { get; }
    public IReadOnlyList<ISliceGroup> SliceGroups { get; }
    public bool RequiresTimeContext => Sets.ContainsTemplateRequiringTimeContext();
  }
}
