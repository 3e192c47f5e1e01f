using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// A member set is summarised by its members in order, followed by its template instances (the
/// caller's first, then the set's own).
/// </summary>
public class MemberSetSummaryBuilder : IQueryPartSummaryBuilder<MemberSet>
{
    public MemberSetSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(MemberSet item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var membersSummary = item.Members.SelectMany(m => _queryPartSummaryBuilder.Build(m, infoProvider));
        var templatesSummary = externalTemplateInstances.Concat(item.TemplateInstances).SelectMany(i => _queryPartSummaryBuilder.Build(i, infoProvider));
        return membersSummary.Concat(templatesSummary);
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
