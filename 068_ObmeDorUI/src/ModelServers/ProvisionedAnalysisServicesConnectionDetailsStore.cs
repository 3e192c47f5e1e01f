/*
 * Exposes provisioned Analysis Services settings through the connection details store interface.
 * Server, login type and credentials come from connection info fixed at construction, and their
 * setters throw InvalidOperationException. Query result caching is also fixed at true. Query,
 * server-detail and processing settings are read and written through the option objects captured
 * at construction. Both public constructors capture the same four values, one from a configured
 * cube server and one from explicit connection info plus cube server state.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Ssas.Common;
using Pelvazo.Security;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Provides start-up time access to the Provisioned Analysis Services server details that were configured when the instance
    /// was provisioned, as well as transient query and processing options that have default values.
    /// </summary>
    public class ProvisionedAnalysisServicesConnectionDetailsStore : IAnalysisServicesConnectionDetailsStore
    {
        /// <summary>
        /// Source of the server, login type and credentials, none of which can be changed through
        /// this store.
        /// </summary>
        private readonly IAnalysisServicesServerConnectionInfo _connectionInfo;
        private readonly ProvisionedAnalysisServicesQueryOptions _queryOptions;
        private readonly AnalysisServicesServerDetails _serverDetails;
        private readonly AnalysisServicesProcessingOptions _processingOptions;

        /// <summary>
        /// Captures the cube server's option objects once, so if the server later returns different
        /// objects, this store keeps the originals.
        /// </summary>
        public ProvisionedAnalysisServicesConnectionDetailsStore(IConfiguredProvisionedAnalysisServicesCubeServer cubeServer)
            : this(cubeServer.ConnectionInfo, cubeServer.QueryOptions, cubeServer.ServerDetails, cubeServer.ProcessingOptions)
        {
        }

        /// <summary>
        /// Uses the connection info passed in rather than any held by the state.
        /// </summary>
        public ProvisionedAnalysisServicesConnectionDetailsStore(IAnalysisServicesServerConnectionInfo connectionInfo, IProvisionedAnalysisServicesCubeServerState cubeServer)
            : this(connectionInfo, cubeServer.QueryOptions, cubeServer.ServerDetails, cubeServer.ProcessingOptions)
        {
        }

        private ProvisionedAnalysisServicesConnectionDetailsStore(
            IAnalysisServicesServerConnectionInfo connectionInfo, 
            ProvisionedAnalysisServicesQueryOptions queryOptions, 
            AnalysisServicesServerDetails serverDetails, 
            AnalysisServicesProcessingOptions processingOptions)
        {
            _connectionInfo = connectionInfo;
            _queryOptions = queryOptions;
            _serverDetails = serverDetails;
            _processingOptions = processingOptions;
        }

        public string Server
        {
            get { return _connectionInfo.Server; }
            // Any assignment throws, so callers must treat the server as read-only.
            set { throw new InvalidOperationException(); }
        }

        public AnalysisServicesLoginType ConnectAsAccount
        {
            get { return _connectionInfo.ConnectAsAccount; }
            set { throw new InvalidOperationException(); }
        }

        public IImpersonationCredentials ImpersonationCredentials
        {
            // A new credentials object is built from the current user name and password on every
            // read.
            get { return new TransientImpersonationCredentials(_connectionInfo.UserName, _connectionInfo.Password); }
            set { throw new InvalidOperationException(); }
        }

        public bool RunQueryAsCurrentUser
        {
            get { return _queryOptions.RunQueryAsCurrentUser; }
            set { _queryOptions.RunQueryAsCurrentUser = value; }
        }

        public int Timeout
        {
            get { return _queryOptions.Timeout; }
            // No range check is made here, so any int, including zero or a negative value, is
            // stored as given.
            set { _queryOptions.Timeout = value; }
        }

        public bool CacheQueryResults
        {
            get { return true; }
            // Caching cannot be switched off: the getter returns true and the setter throws.
            set { throw new InvalidOperationException(); }
        }

        public string DefaultCatalog
        {
            get { return _queryOptions.DefaultCatalog; }
            set { _queryOptions.DefaultCatalog = value; }
        }

        public StorageEngine StorageEngine
        {
            get { return _serverDetails.StorageEngine; }
            // Writes go to the server details object captured at construction.
            set { _serverDetails.StorageEngine = value; }
        }

        public ServerEdition ServerEdition
        {
            get { return _serverDetails.ServerEdition; }
            set { _serverDetails.ServerEdition = value; }
        }

        public bool ShowHiddenObjects
        {
            get { return _queryOptions.ShowHiddenObjects; }
            set { _queryOptions.ShowHiddenObjects = value; }
        }

        public int MaxParallel
        {
            get { return _processingOptions.MaxParallel; }
            // Stored without validation into the processing options captured at construction.
            set { _processingOptions.MaxParallel = value; }
        }
    }
}
