using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers.Provisioning.AzureAnalysisServices
{
    /// <summary>
    /// Deploys an MDX expression script to an Azure Analysis Services model (CanDeployExpressions asks it for
    /// Azure cube servers, as it asks IAnalysisServicesExpressionDeployer for the others).
    /// </summary>
    public interface IAzureAnalysisServicesExpressionDeployer : ICanDeployExpressions<IAzureAnalysisServicesServerConnectionInfo>
    {
        void DeployExpressions(
            IAzureAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyDatabaseOwner databaseOwner,
            string mdx,
            string scriptId);
    }
}
