/*
 * Builds summary nodes for an external query part container and a resource reference, using an
 * info provider for captions and icon classes.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries
{
    public interface IExternalQueryPartNodeSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IQueryPartInfoProvider infoProvider, IExternalQueryPartContainer queryPart, IResourceReference item);
    }
}
