/*
 * Azure Analysis Services cube state. Unlike IAnalysisServicesCubeServerState, its connection info
 * is settable; it also holds the last test summary.
 */
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers
{
    public interface IAzureAnalysisServicesCubeServerState : ICubeServerState
    {
        AzureAnalysisServicesServerConnectionInfo ConnectionInfo { get; set; }

        AnalysisServicesServerConnectionInfoSettingSummary LastCubeTestConnectionSettingSummary { get; set; }
    }
}
