using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// A part that only carries template instances is summarised by those instances: the caller's
/// first, then the part's own. The node for the part itself comes from the node factory around
/// this builder.
/// </summary>
public class TemplateAugmentableQueryPartSummaryBuilder<T> : IQueryPartSummaryBuilder<T> where T : ITemplateAugmentable
{
    public TemplateAugmentableQueryPartSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        return externalTemplateInstances.Concat(item.TemplateInstances).SelectMany(i => _queryPartSummaryBuilder.Build(i, infoProvider));
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
