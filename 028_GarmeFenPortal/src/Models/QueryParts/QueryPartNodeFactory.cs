using System.Collections.Generic;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// Always wraps the inner summary in one node for the item; the part has no unique name, so an
/// empty string is passed.
/// </summary>
public class QueryPartNodeFactory<T> : IQueryPartSummaryBuilder<T> where T : IQueryPart
{
    public QueryPartNodeFactory(IQueryPartSummaryBuilder<T> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var queryPartSummary = _queryPartSummaryBuilder.Build(item, infoProvider, externalTemplateInstances);
        var queryPartName = infoProvider.GetCaption(item);
        // As for unique-named parts, the type shown is the generic argument's name.
        var queryPartType = typeof(T).Name;
        var iconClass = infoProvider.GetIconClass(item);

        yield return new QueryPartNode(queryPartName, queryPartType, string.Empty, iconClass, queryPartSummary);
    }

    private readonly IQueryPartSummaryBuilder<T> _queryPartSummaryBuilder;
}
