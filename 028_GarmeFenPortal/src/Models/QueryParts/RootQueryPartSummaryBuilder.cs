using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// Where a resource summary starts on a query part: makes the info provider for the cube and its
/// query parts, then summarises the part through the untyped entry point.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IRootQueryPartSummaryBuilder) })]
public class RootQueryPartSummaryBuilder : IRootQueryPartSummaryBuilder
{
    public RootQueryPartSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder, QueryPartInfoProviderFactory createInfoProvider)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
        _createInfoProvider = createInfoProvider;
    }

    public IEnumerable<ISummaryNode> Build(IQueryPart queryPart, ICubeDefinition cubeDefinition, IEnumerable<IQueryPart> queryParts, ResourceProperties resourceProperties)
    {
        return _queryPartSummaryBuilder.Build(queryPart, _createInfoProvider(cubeDefinition, queryParts, resourceProperties));
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
    private readonly QueryPartInfoProviderFactory _createInfoProvider;
}
