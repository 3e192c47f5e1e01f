/*
 * Builds a tabular Server from connection info, with an overload that also takes a session id
 * string.
 */
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Ssas.Common;

namespace ObmeDor.Ssas.Tabular {
    public interface ITabularServerConnectionFactory {
        Server Create(IAnalysisServicesServerConnectionInfo connectionInfo);
        Server Create(IAnalysisServicesServerConnectionInfo connectionInfo, string sessionId);
    }
}
