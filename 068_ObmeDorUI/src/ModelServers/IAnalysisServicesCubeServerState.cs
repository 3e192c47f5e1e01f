/*
 * Cube server state for Analysis Services: read-only connection info plus a settable summary of
 * the settings from the last cube connection test.
 */
using ObmeDor.Core.Actions;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.ModelServers
{
    public interface IAnalysisServicesCubeServerState : ICubeServerState
    {
        AnalysisServicesServerConnectionInfoSettingSummary LastCubeTestConnectionSettingSummary { get; set; }

        AnalysisServicesServerConnectionInfo ConnectionInfo { get;}
    }
}
