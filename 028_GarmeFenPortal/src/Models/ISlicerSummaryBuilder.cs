/*
 * Describes a slicer as property rows, using the holder of its cube connections and the resource
 * properties; unlike the other summary builders here, it returns the concrete PropertyRowNode
 * type.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
    public interface ISlicerSummaryBuilder
    {
        IEnumerable<PropertyRowNode> Build(IHasCubeConnections hasCubeConnections, Slicer slicer, ResourceProperties resourceProperties);
    }
}
