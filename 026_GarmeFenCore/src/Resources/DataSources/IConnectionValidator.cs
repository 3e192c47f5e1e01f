/*
 * Declares a connection test whose outcome is written into the result object the caller passes in.
 */
namespace GarmeFen.Core.Resources.DataSources
{
    public interface IConnectionValidator
    {
        void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult);
    }
}
