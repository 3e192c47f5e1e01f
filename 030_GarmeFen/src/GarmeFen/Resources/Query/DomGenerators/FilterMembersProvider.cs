/*
 * Builds a readable summary of the filters that apply to the connection's database. Filters come
 * from every provider and are grouped by the hierarchies in their dimensionality. Each hierarchy
 * shows its caption and the sorted, distinct captions of its preferred filter. Hierarchies are
 * ordered by caption and joined with `"; "`. The Filters and CubeDef properties query the
 * providers and the cube factory again on each read.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using static GarmeFen.Resources.Slicers.SlicerText;
using static Pelvazo.Query.QueryText;
using static Pelvazo.Text.StringExtensions;

namespace GarmeFen.Resources.Query.DomGenerators;

public class FilterMembersProvider
{
    private IEnumerable<IFilterProvider> _filterProviders;
    private ICubeConnectionInfo _connection;
    public FilterMembersProvider(IEnumerable<IFilterProvider> filterProviders, ICubeConnectionInfo connection)
    {
        _filterProviders = filterProviders;
        _connection = connection;
    }
    public string ForAllHierarchies =>
        ForHierarchies(AllFilterHierarchies);

    /// <summary>
    /// Hierarchies that no filter touches, or that the cube cannot resolve, are dropped. For
    /// example, if only Product is filtered, the result is `Product: Bikes, Cars`. With nothing
    /// left, the result is Label_EmptyFilter.
    /// </summary>
    public string ForHierarchies(IEnumerable<string> hierarchies) =>
        hierarchies.Intersect(AllFilterHierarchies)
                   .Select(h => CubeDef.GetHierarchy(h))
                   .NotNull()
                   .Select(Captions)
                   .OrderBy(h => h.Hierarchy.Caption)
                   .Select(Text)
                   .DefaultIfEmpty(Label_EmptyFilter)
                   .Join("; ");

    private static string Text(HierarchyCaptions captions)
    {
        // A hierarchy whose filter yields no captions shows Label_NoSliceSelected.
        var captionsTxt = captions.Captions.OrderBy(c => c)
                                  .DefaultIfEmpty(Label_NoSliceSelected).Join(", ");
        return captions.Hierarchy.Caption + ": " + captionsTxt;
    }
    /// <summary>
    /// Pairs a hierarchy with the captions to print for it, so sorting can use the hierarchy
    /// caption before the text is built.
    /// </summary>
    class HierarchyCaptions
    {
        public IPelvazoHierarchy Hierarchy;
        public IEnumerable<string> Captions;
    }
    /// <summary>
    /// A filter over several hierarchies adds each of them, and Distinct keeps each hierarchy once.
    /// </summary>
    private IEnumerable<string> AllFilterHierarchies =>
        Filters.SelectMany(f => f.Dimensionality)
               .Distinct();

    private HierarchyCaptions Captions(IPelvazoHierarchy hierarchy)
        =>
        new()
        {
            Hierarchy = hierarchy, Captions = PreferredFilter(hierarchy).ComponentCaptions(hierarchy.UniqueName, CubeDef, _connection).Distinct()
        };
    /// <summary>
    /// When several filters constrain the same hierarchy, FilterWithPrecedence picks the single one
    /// whose captions are shown.
    /// </summary>
    private IFilter PreferredFilter(IPelvazoHierarchy pelvazoHierarchy) =>
        FiltersForHierarchy(pelvazoHierarchy)
            .ToList()
            .FilterWithPrecedence(pelvazoHierarchy.UniqueName);

    private IEnumerable<IFilter> FiltersForHierarchy(IPelvazoHierarchy hierarchy) =>
        Filters.Where(f => f.Dimensionality.Contains(hierarchy.UniqueName));

    /// <summary>
    /// Materialised with ToList, but rebuilt on every access, so each use calls all providers
    /// again.
    /// </summary>
    private IEnumerable<IFilter> Filters =>
        _filterProviders.SelectMany(fp => fp.FilterComponentsForCatalog(_connection.DatabaseName))
           .ToList();
    private ICubeDefinition CubeDef =>
        CubeDefinitionFactory.GetCubeDef(_connection);
}
