using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers.Provisioning.AzureAnalysisServices
{
    /// <summary>
    /// An Azure Analysis Services server is reached through the same AMO connection as any Analysis Services
    /// server (its connection info is an IAnalysisServicesServerConnectionInfo), so the script goes through the
    /// Analysis Services deployer, which leaves tabular databases (all Azure models) untouched.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAzureAnalysisServicesExpressionDeployer), typeof(Core.Cube.ICanDeployExpressions<IAzureAnalysisServicesServerConnectionInfo>) })]
    public class AzureAnalysisServicesExpressionDeployer : IAzureAnalysisServicesExpressionDeployer
    {
        private readonly IAnalysisServicesExpressionDeployer _analysisServicesExpressionDeployer;

        public AzureAnalysisServicesExpressionDeployer(IAnalysisServicesExpressionDeployer analysisServicesExpressionDeployer)
        {
            _analysisServicesExpressionDeployer = analysisServicesExpressionDeployer;
        }

        public void DeployExpressions(IAzureAnalysisServicesServerConnectionInfo connectionInfo, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId)
            => _analysisServicesExpressionDeployer.DeployExpressions(connectionInfo, databaseOwner, mdx, scriptId);
    }
}
