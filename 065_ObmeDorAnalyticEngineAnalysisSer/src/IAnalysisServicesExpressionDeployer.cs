using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesExpressionDeployer
    {
        /// <summary>
        /// Deploys mdx as the script identified by scriptId in the owner's database.
        /// </summary>
        void DeployExpressions(
                IAnalysisServicesServerConnectionInfo connectionInfo,
                IReadOnlyDatabaseOwner databaseOwner,
                string mdx,
                string scriptId);
    }
}
