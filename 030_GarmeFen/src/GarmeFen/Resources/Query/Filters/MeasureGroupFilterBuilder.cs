/*
 * Collects the distinct measure group names that a set of resources uses on a given catalog and
 * packs them into one set list of MeasureGroup parts. Only resources that both hold query parts
 * and have cube connections are considered. Each connection whose database name equals the catalog
 * contributes the names that the injected delegate finds in the resource's top-level query parts.
 */
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Filters
{
  public class MeasureGroupFilterBuilder
  {
    private readonly GetMeasureGroupNamesFromQueryParts _getMeasureGroupNamesFromQueryParts;

    public MeasureGroupFilterBuilder(GetMeasureGroupNamesFromQueryParts getMeasureGroupNamesFromQueryParts)
    {
      _getMeasureGroupNamesFromQueryParts = getMeasureGroupNamesFromQueryParts;
    }

    public MeasureGroupFilterBuilder()
      : this(MeasureGroupNames.GetMeasureGroupNames)
    {
    }

    /// <summary>
    /// Yields either nothing or a single set list. Because it is an iterator, the resources are
    /// read only when the result is enumerated.
    /// </summary>
    public IEnumerable<SetList> GetMeasureGroupsApplicableToCatalog(IEnumerable<Resource> resources, string catalog)
    {
      SetList resourceMeasureGroups = new SetList(
        GetMeasureGroupNamesFromResources(resources, catalog).Select(mg => new MeasureGroup(mg)));

      if (resourceMeasureGroups.Sets.Any())
        yield return resourceMeasureGroups;
    }

    private IEnumerable<string> GetMeasureGroupNamesFromResources(IEnumerable<Resource> resources, string catalog)
    {
      // Distinct removes repeats across resources and connections: two resources that both use
      // group Orders on catalog Sales produce one Orders entry.
      return resources
         .Where(IsQueryPartContainerWithConnections)
         .SelectMany(r => GetApplicableConnections((r as IHasCubeConnections)!, catalog)
            .SelectMany(c => GetMeasureGroupNames((r as IQueryPartContainer)!, c)))
         .Distinct();
    }

    private static bool IsQueryPartContainerWithConnections(Resource resource)
    {
      return resource is IQueryPartContainer && resource is IHasCubeConnections;
    }

    /// <summary>
    /// Catalog matching uses string equality, so names differing only in case do not match.
    /// </summary>
    private static IEnumerable<ICubeConnectionInfo> GetApplicableConnections(IHasCubeConnections connectionsResource, string catalog) => 
      connectionsResource.Connections.Where(c => c.DatabaseName == catalog);

    private IEnumerable<string> GetMeasureGroupNames(IQueryPartContainer queryPartContainer, ICubeConnectionInfo connection)
    {
      return _getMeasureGroupNamesFromQueryParts(queryPartContainer.TopLevelQueryParts(), connection);
    }
  }
}
