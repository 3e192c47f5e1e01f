/*
 * Summarises the slice sets of a query against the cube definition of its connection, and returns
 * nothing when there is no connection or there are no slices.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries;

public class SlicesSummaryBuilder
{
    private readonly IRootQueryPartSummaryBuilder queryPartSummaryBuilder;

    public SlicesSummaryBuilder(IRootQueryPartSummaryBuilder queryPartSummaryBuilder)
    {
        this.queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(
        SetList? slices,
        ICubeConnectionInfo? connection,
        ResourceProperties? resourceProperties
    )
    {
        // IsNullOrEmpty covers both a null and an empty slice list, so slices can be dereferenced
        // below. Its sets are passed to the part builder as the context list.
        if (connection is null || QueryPart.IsNullOrEmpty(slices))
        {
            return [];
        }

        return queryPartSummaryBuilder.Build(slices, connection.GetCubeDef(), slices.Sets, resourceProperties);
    }
}
