/*
 * Deploys an MDX script, identified by a script id, for a database owner over an Analysis Services
 * connection. It specializes the generic expression deployer interface.
 */
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesExpressionDeployer : ICanDeployExpressions<IAnalysisServicesServerConnectionInfo>
    {
        void DeployExpressions(
                IAnalysisServicesServerConnectionInfo connectionInfo,
                IReadOnlyDatabaseOwner databaseOwner,
                string mdx,
                string scriptId);
    }
}
