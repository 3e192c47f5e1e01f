/*
 * Gathers the cube server operations for Analysis Services, most of them keyed by connection info.
 * They cover running commands for a storage engine and database owner, providing cube versions,
 * testing the connection, and resolving OAuth token, dataset and workspace identifiers. The
 * interface also exposes a model name checker factory and a cube identifier generator.
 */
using ObmeDor.CubeClient;
using ObmeDor.Core.Actions;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesCubeServer
    {
        ICubeCommandExecutor CreateCubeCommandExecutor(IAnalysisServicesServerConnectionInfo connectionInfo, StorageEngine storageEngine, IReadOnlyDatabaseOwner databaseOwner);
        IModelNameCheckerFactory NameCheckerFactory { get; }
        ICubeVersionProvider CreateCubeVersionProvider(IReadOnlyDatabaseOwner databaseOwner, IAnalysisServicesServerConnectionInfo connectionInfo);
        /// <summary>
        /// Reports the connection test as an ActionResult value rather than by throwing or
        /// returning a bool.
        /// </summary>
        ActionResult TestCubeConnection(IAnalysisServicesServerConnectionInfo connectionInfo);
        ICubeIdentifiersGenerator CubeIdentifiersGenerator { get; }
        OAuthTokenId GetOAuthTokenId(IAnalysisServicesServerConnectionInfo connectionInfo);
        string GetDatasetId(IAnalysisServicesServerConnectionInfo connectionInfo, string model);
        string GetWorkspaceName(IAnalysisServicesServerConnectionInfo connectionInfo);
    }
}
