/*
 * Adapts an inner Analysis Services cube server to one provisioned server. Calls that need
 * connection details are forwarded to the inner server with the connection info given at
 * construction. Query options, processing options and server details are read from a shared state
 * object on every access. RefreshConnectionStatus runs a connection test through the inner server
 * and writes the result into that state. Rule sets and capabilities are rebuilt on each read from
 * the current connection info and server details.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.Validation;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.CubeClient;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers
{
    public class ConfiguredProvisionedAnalysisServicesCubeServer : IConfiguredProvisionedAnalysisServicesCubeServer
    {
        /// <summary>
        /// Wrapped server that does the real work: executors, version providers, identifier
        /// generation and connection tests.
        /// </summary>
        private readonly IAnalysisServicesCubeServer _inner;
        /// <summary>
        /// Holds the last connection status and the option objects, so the status lives in this
        /// state rather than in this instance.
        /// </summary>
        private readonly IProvisionedAnalysisServicesCubeServerState _state;
        private readonly IAnalysisServicesServerConnectionInfo _connectionInfo;
        private readonly AnalysisServicesMaxParallelProvider _analysisServicesMaxParallelProvider;

        public ConfiguredProvisionedAnalysisServicesCubeServer(
            IAnalysisServicesCubeServer inner, 
            IProvisionedAnalysisServicesCubeServerState state,
            IAnalysisServicesServerConnectionInfo connectionInfo,
            AnalysisServicesMaxParallelProvider analysisServicesMaxParallelProvider)
        {
            _inner = inner;
            _state = state;
            _connectionInfo = connectionInfo;
            _analysisServicesMaxParallelProvider = analysisServicesMaxParallelProvider;
        }

        public void RefreshConnectionStatus()
        {
            // Runs a live test against the server and overwrites the stored status with its
            // result.
            LastKnownConnectionStatus = TestCubeConnection();
        }

        public bool IsPowerBIServer => false;

        /// <summary>
        /// Reported as fresh at all times, even though the status changes only when
        /// RefreshConnectionStatus runs.
        /// </summary>
        public bool IsConnectionStatusFresh => true;

        public IModelNameCheckerFactory NameCheckerFactory
        {
            get { return _inner.NameCheckerFactory; }
        }

        public ICubeCommandExecutor CreateCubeCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
        {
            // The storage engine is read from the shared server details at call time, so a later
            // change there affects executors created afterwards.
            return _inner.CreateCubeCommandExecutor(ConnectionInfo, ServerDetails.StorageEngine, databaseOwner);
        }

        public ICubeVersionProvider CreateCubeVersionProvider(IReadOnlyDatabaseOwner databaseOwner)
        {
            return _inner.CreateCubeVersionProvider(databaseOwner, ConnectionInfo);
        }

        public IPluginRuleSet RuleSet
        {
            get { return new AnalysisServicesRuleSet(ConnectionInfo); }
        }

        public ICubeCapabilities Capabilities
        {
            // Builds a new capabilities object on every read, pairing an enterprise edition judge
            // with the current server details.
            get { return new 
                AnalysisServicesCubeCapabilities(new 
                    AnalysisServicesEnterpriseServerEditionJudge(), 
                    ServerDetails); }
        }

        public ICubeIdentifiersGenerator CubeIdentifiersSanitizer
        {
            get { return _inner.CubeIdentifiersGenerator; }
        }

        public StorageEngine StorageEngine => ServerDetails.StorageEngine;

        /// <summary>
        /// The provider is handed the current processing options each time this is read.
        /// </summary>
        public int MaxParallel => _analysisServicesMaxParallelProvider.GetMaxParallel(ProcessingOptions);

        public ActionResult TestCubeConnection()
        {
            return _inner.TestCubeConnection(ConnectionInfo);
        }

        public ActionResult LastKnownConnectionStatus
        {
            get { return _state.LastKnownConnectionStatus; }
            // The private setter writes straight into shared state, and only
            // RefreshConnectionStatus assigns it here.
            private set { _state.LastKnownConnectionStatus = value; }
        }

        /// <summary>
        /// Information used to connect to the server.
        /// </summary>
        public IAnalysisServicesServerConnectionInfo ConnectionInfo => _connectionInfo;

        /// <summary>
        /// Query options configured at start-up.
        /// </summary>
        public ProvisionedAnalysisServicesQueryOptions QueryOptions => _state.QueryOptions;

        /// <summary>
        /// Server details configured at start-up.
        /// </summary>
        public AnalysisServicesServerDetails ServerDetails => _state.ServerDetails;

        /// <summary>
        /// Processing options configured at start-up.
        /// </summary>
        public AnalysisServicesProcessingOptions ProcessingOptions => _state.ProcessingOptions;
    }
}
