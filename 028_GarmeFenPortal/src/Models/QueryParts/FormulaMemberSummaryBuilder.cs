using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// A formula member gets no node of its own: it is summarised as its formula's components in
/// order (operators and constants are template instances, summarised like any part), followed by
/// any template instances the caller passed.
/// </summary>
public class FormulaMemberSummaryBuilder : IQueryPartSummaryBuilder<FormulaMember>
{
    public FormulaMemberSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(FormulaMember item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var componentsSummary = item.Formula.Components.SelectMany(c => _queryPartSummaryBuilder.Build(c, infoProvider));
        return componentsSummary.Concat(externalTemplateInstances.SelectMany(i => _queryPartSummaryBuilder.Build(i, infoProvider)));
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
