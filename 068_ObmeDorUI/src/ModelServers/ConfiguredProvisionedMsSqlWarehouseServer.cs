/*
 * Presents a provisioned SQL Server as a warehouse server, always with SQL authentication using
 * the server, user name and password from the provisioned connection info. A private property
 * rebuilds the server-level connection info on each use. That info feeds warehouse connection
 * providers, per-database connection info and the command executor behind connection tests.
 * Connection status starts as a success with an empty message. It changes only when
 * RefreshConnectionStatus runs a test or a caller uses the public setter. TestWarehouseCreation
 * returns that stored status without contacting the server.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.Ssas.Common;
using ObmeDor.UI.Localization;
using ObmeDor.Warehouse.MsSqlServer;
using ObmeDor.Warehouse.MsSqlServer.NameCheckers;
using Pelvazo.Text;

namespace ObmeDor.UI.ModelServers
{
    public class ConfiguredProvisionedMsSqlWarehouseServer : IConfiguredProvisionedMsSqlServerWarehouseServer
    {
        /// <summary>
        /// Inner server that creates connection providers and supplies the SQL generator.
        /// </summary>
        private readonly IMsSqlServerWarehouseServer _warehouseServer;
        private readonly IProvisionedMsSqlServerWarehouseServerState _state;
        private readonly IMsSqlServerServerCommandExecutorFactory _serverCommandExecutorFactory;
        private readonly ILogger _logger;
        
        public ConfiguredProvisionedMsSqlWarehouseServer(
            IMsSqlServerWarehouseServer warehouseServer, 
            IProvisionedMsSqlServerWarehouseServerState state, 
            MsSqlServerProvisionedServerConnectionInfo connectionInfo, 
            IMsSqlServerServerCommandExecutorFactory serverCommandExecutorFactory, 
            ILogger logger)
        {
            _warehouseServer = warehouseServer;
            _state = state;
            _serverCommandExecutorFactory = serverCommandExecutorFactory;
            _logger = logger;
            ConnectionInfo = connectionInfo;
            // Seeded as a success so TestWarehouseCreation reports success until a refresh or an
            // explicit assignment replaces it.
            LastKnownConnectionStatus = new SuccessfulActionResult(string.Empty);
        }

        public MsSqlServerProvisionedServerConnectionInfo ConnectionInfo { get; }

        public void RefreshConnectionStatus()
        {
            LastKnownConnectionStatus = TestWarehouseConnection(CancellationToken.None);
        }

        /// <summary>
        /// Returns true whatever LastKnownConnectionStatus holds.
        /// </summary>
        public bool WasLastConnectionAttemptSuccessful { get { return true; }}

        public bool IsConnectionStatusFresh => true;

        public IModelNameCheckerFactory NameCheckerFactory
        {
            get
            {
                // A shared singleton is returned rather than one taken from the inner server.
                return MsSqlServerNameCheckerFactory.Instance;
            }
        }

        public IWarehouseConnectionProvider CreateWarehouseConnectionProvider(IReadOnlyDatabaseOwner owner)
        {
            // The batch size is read from shared state when the provider is created, so later
            // changes do not reach existing providers.
            return _warehouseServer.CreateWarehouseConnectionProvider(ServerConnectionInfo, owner, BulkCopyBatchSize);
        }

        private MsSqlServerServerConnectionInfo ServerConnectionInfo
        {
            get
            {
                // A new instance is built on every access, and authentication is always SQL.
                return new MsSqlServerServerConnectionInfo(ConnectionInfo.Server, ConnectionInfo.Username, ConnectionInfo.Password, DatabaseAuthentication.Sql);
            }
        }

        public IPluginRuleSet RuleSet
        {
            get
            {
                return new EmptyPluginRuleSet();
            }
        }

        public IWarehouseCapabilities Capabilities
        {
            get
            {
                return new MsSqlServerWarehouseCapabilities();
            }
        }

        public INamedTableIdResolver CreateTableIdResolver(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new MsSqlServerWarehouseSchemaInfo(Capabilities);
        }

        public IWarehouseConnectionInfo CreateWarehouseConnectionInfo(IReadOnlyDatabaseOwner databaseOwner)
        {
            // Pairs the server-level info with the owner's database name, so each owner gets
            // connection info for its own database on the same server.
            return new MsSqlServerAnalysisServicesWarehouseConnectionInfo(new MsSqlServerConnectionInfo(ServerConnectionInfo, databaseOwner.DatabaseName));
        }

        public IQuerySqlGenerator GetSqlGenerator(IReadOnlyDatabaseOwner owner)
        {
            // Every owner receives the same generator from the inner server.
            return _warehouseServer.SqlGenerator;
        }

        public IDataTypeNameGenerator GetDataTypeNameGenerator()
        {
            return new MsSqlServerQueryDataTypeNameGenerator();
        }

        public ActionResult LastKnownConnectionStatus { get; set; }

        public ActionResult TestWarehouseCreation()
        {
            // Does not contact the server; it returns the status from the last refresh, the last
            // assignment or the constructor.
            return LastKnownConnectionStatus;
        }

        public ActionResult TestWarehouseConnection(CancellationToken cancellationToken)
        {
            // The using block disposes the executor on both the success and the failure path.
            using (var executor = _serverCommandExecutorFactory.CreateCommandExecutor(ServerConnectionInfo))
            {
                try
                {
                    // Querying the edition serves as the connectivity probe, and the returned
                    // edition is discarded.
                    executor.GetSqlServerEdition(cancellationToken);
                    return new SuccessfulActionResult(ModelServerConnectionText.Message_WarehouseConnectionSuccessful);
                }
                catch (WarehouseException ex)
                {
                    // Only WarehouseException is caught; any other exception propagates out of
                    // this method and out of RefreshConnectionStatus.
                    _logger.Error(ex, "Failed to connect to Provisioned MsSql server: {Server}", ConnectionInfo.Server);
                    // The exception message is inserted into the localized failure text.
                    return new FailedActionResult(ModelServerText.CouldNotConnectToProvisionedMsSqlServer.FormatWith(ex.Message));
                }
            }
        }

        /// <summary>
        /// Read from shared state on every access.
        /// </summary>
        public int BulkCopyBatchSize => _state.BulkCopyBatchSize;
    }
}
