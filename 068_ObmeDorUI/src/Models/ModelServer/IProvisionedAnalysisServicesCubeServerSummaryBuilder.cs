/*
 * Declares two methods that return property-row nodes. Connection rows come from the configured
 * provisioned cube server, and option rows come from a query-options value, whatever the parameter
 * is named.
 */
using System.Collections.Generic;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface IProvisionedAnalysisServicesCubeServerSummaryBuilder
    {
        IEnumerable<PropertyRowNode> BuildConnectionInfo(IConfiguredProvisionedAnalysisServicesCubeServer cubeServer);
        IEnumerable<PropertyRowNode> BuildOptions(ProvisionedAnalysisServicesQueryOptions connectionInfo);
    }
}
