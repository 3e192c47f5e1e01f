/*
 * Builds summary nodes for a cube server state, taking the organization id as a second input.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface ICubeServerSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(ICubeServerState cubeServer, OrganizationId organizationId);
    }
}
