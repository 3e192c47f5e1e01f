/*
 * Has the same shape as a validation step: a void TestConnection that reports through the passed
 * AnalysisServicesConnectionResult.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
    public interface IConnectionValidator
    {
        void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult);
    }
}
