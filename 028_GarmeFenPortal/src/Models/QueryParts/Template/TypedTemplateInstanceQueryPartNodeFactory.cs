using System.Collections.Generic;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts.Template;

/// <summary>
/// Always wraps the inner summary in one node for the instance. A template instance's kind is its
/// template, so the template's name is shown as its type (the instance type's name when the
/// template is missing).
/// </summary>
public class TypedTemplateInstanceQueryPartNodeFactory<T> : IQueryPartSummaryBuilder<T> where T : TypedTemplateInstance
{
    public TypedTemplateInstanceQueryPartNodeFactory(IQueryPartSummaryBuilder<T> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var queryPartSummary = _queryPartSummaryBuilder.Build(item, infoProvider, externalTemplateInstances);
        var queryPartName = infoProvider.GetCaption(item);
        var queryPartType = item.TemplateResourceReference?.Name?.Value ?? typeof(T).Name;
        var iconClass = infoProvider.GetIconClass(item);

        yield return new QueryPartNode(queryPartName, queryPartType, string.Empty, iconClass, queryPartSummary);
    }

    private readonly IQueryPartSummaryBuilder<T> _queryPartSummaryBuilder;
}
