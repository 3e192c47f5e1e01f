/*
 * Summarizes a calculated member instance inside a query by handing the instance to the external
 * query-part builder. It also passes the calculated member resource that the instance refers to,
 * so that builder can describe both.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Models.Summaries;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

public class CalculatedMemberInstanceSummaryBuilder : IQueryPartSummaryBuilder<PelvazoCalculatedMemberInstance>
{
    public CalculatedMemberInstanceSummaryBuilder(IExternalQueryPartNodeSummaryBuilder externalQueryPartSummaryBuilder)
    {
        _externalQueryPartSummaryBuilder = externalQueryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(PelvazoCalculatedMemberInstance item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        return _externalQueryPartSummaryBuilder.Build(infoProvider, item, item.CalculatedMemberResource);
    }

    private readonly IExternalQueryPartNodeSummaryBuilder _externalQueryPartSummaryBuilder;
}
