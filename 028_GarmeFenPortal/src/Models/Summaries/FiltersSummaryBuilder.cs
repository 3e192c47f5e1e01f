/*
 * Turns a filter collection into summary nodes, summarising each filter set against the cube
 * definition of the connection it is keyed by. The per-connection node sequences are concatenated
 * in the order of the collection's filter sets.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries;

public class FiltersSummaryBuilder : IFiltersSummaryBuilder
{
    private readonly IRootQueryPartSummaryBuilder queryPartSummaryBuilder;

    public FiltersSummaryBuilder(IRootQueryPartSummaryBuilder queryPartSummaryBuilder)
    {
        this.queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(
        IHasCubeConnections hasCubeConnections,
        FilterCollection filters,
        ResourceProperties? resourceProperties
    )
    {
        return filters.FilterSets.Select(
            (key, filter) => Build(hasCubeConnections, key, filter, resourceProperties)
        ).Flatten();
    }

    private IEnumerable<ISummaryNode> Build(
        IHasCubeConnections hasCubeConnections,
        ConnectionKey connectionKey,
        SetList filter,
        ResourceProperties? resourceProperties
    )
    {
        // Looks up the connection by key among the accessible connections only. When none matches,
        // the cube definition stays null and the part builder still summarises the filter without
        // it.
        ICubeConnectionInfo? connection = hasCubeConnections.AccessibleConnections
            .FirstOrDefault(c => c.Key() == connectionKey);
        ICubeDefinition? cubeDefinition = connection?.GetCubeDef();
        
        // The filter set is passed both as the part to summarise and, through ToEnumerable, as the
        // context list.
        return queryPartSummaryBuilder.Build(filter, cubeDefinition, filter.ToEnumerable(), resourceProperties);
    }
}
