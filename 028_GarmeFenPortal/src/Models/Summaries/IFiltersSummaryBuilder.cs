/*
 * Summarizes a filter collection as summary nodes; like the slicer builder, it takes the cube
 * connections holder first and the resource properties last.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries
{
    public interface IFiltersSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IHasCubeConnections hasCubeConnections, FilterCollection filters, ResourceProperties resourceProperties);
    }
}
