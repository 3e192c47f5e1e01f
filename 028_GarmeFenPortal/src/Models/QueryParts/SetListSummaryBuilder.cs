using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// A set list is summarised by its sets in order, followed by any template instances the caller
/// passed.
/// </summary>
public class SetListSummaryBuilder : IQueryPartSummaryBuilder<SetList>
{
    public SetListSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(SetList item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var setsSummary = item.Sets.SelectMany(s => _queryPartSummaryBuilder.Build(s, infoProvider));
        return setsSummary.Concat(externalTemplateInstances.SelectMany(i => _queryPartSummaryBuilder.Build(i, infoProvider)));
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
