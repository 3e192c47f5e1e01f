using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// The untyped entry point's outermost stage: a wrapper is summarised as the part it wraps, with the
/// wrapper's template instances passed on after those the caller gave.
/// </summary>
public class UnwrappingQueryPartSummaryBuilder : IQueryPartSummaryBuilder<IQueryPart>
{
    public UnwrappingQueryPartSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(IQueryPart item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        // A wrapper may wrap another wrapper, so the unwrapped part goes through here again.
        if (item is QueryPartWrapper wrapper)
        {
            return Build(wrapper.QueryPart, infoProvider, externalTemplateInstances.Concat(wrapper.TemplateInstances).ToArray());
        }

        return _queryPartSummaryBuilder.Build(item, infoProvider, externalTemplateInstances);
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
}
