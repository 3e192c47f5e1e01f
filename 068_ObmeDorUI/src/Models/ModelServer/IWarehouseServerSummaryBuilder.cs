/*
 * Has the same shape as the cube server builder, but takes a warehouse server state and an
 * organization id, and returns summary nodes.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface IWarehouseServerSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IWarehouseServerState warehouseServer, OrganizationId organizationId);
    }
}
