/*
 * Routes a request to deploy an MDX expression script to whichever kind of cube server is
 * configured. The configured server is a union of four cases. On-premises and provisioned Analysis
 * Services share one deployer, Azure Analysis Services uses its own, and the no-server case does
 * nothing. Each deployer receives the case's connection info along with the database owner, script
 * text and script id, unchanged.
 */
using Autofac.AttributeExtensions;

using OneOf;

using GarmeFen.Core.Localization;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelServers.Provisioning.AzureAnalysisServices;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    /// <summary>
    /// Registered as one shared instance in the container; it holds only the two injected deployers
    /// and keeps no per-call state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICanDeployExpressions) })]
    public class CanDeployExpressions : ICanDeployExpressions
    {
        private readonly IAnalysisServicesExpressionDeployer analysisServicesExpressionDeployer;
        private readonly IAzureAnalysisServicesExpressionDeployer azureAnalysisServicesExpressionDeployer;

        public CanDeployExpressions(
            IAnalysisServicesExpressionDeployer analysisServicesExpressionDeployer,
            IAzureAnalysisServicesExpressionDeployer azureAnalysisServicesExpressionDeployer)
        {
            this.analysisServicesExpressionDeployer = analysisServicesExpressionDeployer;
            this.azureAnalysisServicesExpressionDeployer = azureAnalysisServicesExpressionDeployer;
        }

        // Switch takes one handler per case, in order. The last handler has an empty body, so when
        // no cube server is configured the call returns without deploying and without raising an
        // error.
        public void DeployExpressions(IConfiguredCubeServer cubeServer, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId)
        {
            cubeServer.Switch(
                                analysisServices => this.analysisServicesExpressionDeployer.DeployExpressions(
                                    analysisServices.ConnectionInfo,
                                    databaseOwner,
                                    mdx,
                                    scriptId),

                                provisionedAnalysisServices => this.analysisServicesExpressionDeployer.DeployExpressions(
                                    provisionedAnalysisServices.ConnectionInfo,
                                    databaseOwner,
                                    mdx,
                                    scriptId),

                                azureAnalysisServices => this.azureAnalysisServicesExpressionDeployer
                                                             .DeployExpressions(
                                                                 azureAnalysisServices.ConnectionInfo,
                                                                 databaseOwner,
                                                                 mdx,
                                                                 scriptId),
                                noCubeServer => { });
        }
    }
}
