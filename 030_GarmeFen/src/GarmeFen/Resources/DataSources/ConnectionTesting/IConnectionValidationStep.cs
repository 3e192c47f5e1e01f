/*
 * Declares one validation step that tests a server connection and writes its outcome into the
 * supplied AnalysisServicesConnectionResult instead of returning a value.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
    public interface IConnectionValidationStep
    {
        void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult);
    }
}
