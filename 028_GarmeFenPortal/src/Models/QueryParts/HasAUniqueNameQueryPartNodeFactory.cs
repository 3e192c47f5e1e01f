/*
 * Decorates another builder so that its output always sits under a parent node for a uniquely
 * named query part. The parent carries the item's caption, unique name and icon. Because Build is
 * an iterator, the inner builder runs only when the result is enumerated.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

public class HasAUniqueNameQueryPartNodeFactory<T> : IQueryPartSummaryBuilder<T> where T : IHasAUniqueName
{
    public HasAUniqueNameQueryPartNodeFactory(IQueryPartSummaryBuilder<T> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var queryPartSummary = _queryPartSummaryBuilder.Build(item, infoProvider, externalTemplateInstances);
        // T is only constrained to IHasAUniqueName, so the cast requires the item to be a query
        // part as well. Otherwise the cast throws when the sequence is enumerated.
        var queryPartName = infoProvider.GetCaption((IQueryPart)item);
        // The generic argument names the node, not the item's runtime type.
        var queryPartType = typeof(T).Name;
        var queryPartUniqueName = item.UniqueName;
        var iconClass = infoProvider.GetIconClass((IQueryPart)item);

        yield return new QueryPartNode(queryPartName, queryPartType, queryPartUniqueName, iconClass, queryPartSummary);
    }

    private readonly IQueryPartSummaryBuilder<T> _queryPartSummaryBuilder;
}
