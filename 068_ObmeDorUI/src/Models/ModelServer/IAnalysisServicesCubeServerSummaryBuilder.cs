/*
 * Declares two methods that both take the same Analysis Services connection-info type and return
 * property-row nodes: one set for connection details and one for options.
 */
using System.Collections.Generic;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface IAnalysisServicesCubeServerSummaryBuilder
    {
        IEnumerable<PropertyRowNode> BuildConnectionInfo(AnalysisServicesServerConnectionInfo connectionInfo);
        IEnumerable<PropertyRowNode> BuildOptions(AnalysisServicesServerConnectionInfo connectionInfo);
    }
}
