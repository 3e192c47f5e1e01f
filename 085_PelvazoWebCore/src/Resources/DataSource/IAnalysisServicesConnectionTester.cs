/*
 * Declares a connectivity check for Analysis Services that uses stored connection details and
 * server connection info and returns a test result.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Web.Core.Resources.DataSource
{
    public interface IAnalysisServicesConnectionTester
    {
        AnalysisServicesTestConnectionResult TestConnection(IAnalysisServicesConnectionDetailsStore connectionDetailsStore, IServerConnectionInfo serverConnectionInfo);
    }
}
