using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// The container only lets one set component stand as a set, so it gets no node of its own: it is
/// summarised as its member, with the container's template instances passed on after the caller's.
/// </summary>
public class SetComponentContainerSetSummaryBuilder : IQueryPartSummaryBuilder<SetComponentContainerSet>
{
    public SetComponentContainerSetSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(SetComponentContainerSet item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        return _queryPartSummaryBuilder.Build(item.Member.Value, infoProvider, externalTemplateInstances.Concat(item.TemplateInstances).ToArray());
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
