/*
 * Cube server state for a provisioned Analysis Services server, exposing read-only query options,
 * server details and processing options.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface IProvisionedAnalysisServicesCubeServerState : ICubeServerState
    {
        ProvisionedAnalysisServicesQueryOptions QueryOptions { get; }
        AnalysisServicesServerDetails ServerDetails { get; }
        AnalysisServicesProcessingOptions ProcessingOptions { get; }
    }
}
