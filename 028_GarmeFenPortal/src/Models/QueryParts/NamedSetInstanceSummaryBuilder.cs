/*
 * Summarizes a named set instance in two parts. The named set resource is described by the
 * external query-part builder. Each template instance that sets up the named set is then
 * summarized by the general query-part builder, and its nodes are appended after the resource
 * description.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Models.Summaries;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

public class NamedSetInstanceSummaryBuilder : IQueryPartSummaryBuilder<PelvazoNamedSetInstance>
{
    public NamedSetInstanceSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder, IExternalQueryPartNodeSummaryBuilder externalQueryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
        _externalQueryPartSummaryBuilder = externalQueryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(PelvazoNamedSetInstance item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        // External template instances come before the item's own. For example, two external ones
        // and one own produce three template summaries in that order. SelectMany defers the builds
        // until enumeration.
        var namedSetSetupSummary = (externalTemplateInstances.Concat(item.TemplateInstances)).SelectMany(i => _queryPartSummaryBuilder.Build(i, infoProvider));

        // The resource description always precedes the setup summaries in the combined sequence.
        return _externalQueryPartSummaryBuilder.Build(infoProvider, item, item.NamedSetResource).Concat(namedSetSetupSummary);
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
    private readonly IExternalQueryPartNodeSummaryBuilder _externalQueryPartSummaryBuilder;
}
