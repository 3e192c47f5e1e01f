/*
 * Provisioned Analysis Services cube server that exposes its connection info together with query
 * options, server details and processing options.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredProvisionedAnalysisServicesCubeServer : IConfiguredCubeServer, ICubeServer, IHasCubeServerConnectionInfo<IAnalysisServicesServerConnectionInfo>
    {
        ProvisionedAnalysisServicesQueryOptions QueryOptions { get; }
        
        AnalysisServicesServerDetails ServerDetails { get; }

        AnalysisServicesProcessingOptions ProcessingOptions { get; }
    }
}
