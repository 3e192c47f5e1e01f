/*
 * Fallback summary builder for any query part. It produces exactly one node, with no children.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

public class DefaultQueryPartNodeFactory : IQueryPartSummaryBuilder<IQueryPart>
{
    public IEnumerable<ISummaryNode> Build(IQueryPart item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var queryPartName = infoProvider.GetCaption(item);
        // Query parts without a unique name get an empty string here rather than null.
        var queryPartUniqueName = (item as IHasAUniqueName)?.UniqueName ?? string.Empty;
        var iconClass = infoProvider.GetIconClass(item);
        // The runtime type name is used, so subclasses show their own type, not IQueryPart.
        yield return new QueryPartNode(queryPartName, item.GetType().Name, queryPartUniqueName, iconClass);
    }
}
