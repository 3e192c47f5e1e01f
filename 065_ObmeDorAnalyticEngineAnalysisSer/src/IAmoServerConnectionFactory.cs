/*
 * Creates an AMO Server from Analysis Services connection info; the second overload also takes a
 * session id string.
 */
using Microsoft.AnalysisServices;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAmoServerConnectionFactory
    {
        Microsoft.AnalysisServices.Server Create(IAnalysisServicesServerConnectionInfo connectionInfo);
        Microsoft.AnalysisServices.Server Create(IAnalysisServicesServerConnectionInfo connectionInfo, string sessionId);
    }
}
