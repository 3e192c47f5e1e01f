/*
 * Declares the Azure Analysis Services counterpart: two methods that both read the same Azure
 * connection-info type and return property-row nodes for connection details and for options.
 */
using System.Collections.Generic;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface IAzureAnalysisServicesCubeServerSummaryBuilder
    {
        IEnumerable<PropertyRowNode> BuildConnectionInfo(AzureAnalysisServicesServerConnectionInfo connectionInfo);
        IEnumerable<PropertyRowNode> BuildOptions(AzureAnalysisServicesServerConnectionInfo connectionInfo);
    }
}
