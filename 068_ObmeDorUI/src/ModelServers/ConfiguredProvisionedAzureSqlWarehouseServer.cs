/*
 * Wraps a provisioned Azure SQL warehouse so that every database it exposes is named with the
 * tenant alias as a prefix. Connection data comes from ConnectionInfo, and the bulk copy batch
 * size is read from the shared state object. Connection providers, connection info and name checks
 * all route the owner's database name through ProvisionedAzureSqlDatabaseNameGenerator. The
 * connection status starts as an empty success and only changes when RefreshConnectionStatus runs
 * a real test.
 */
using System.Threading;
using GarmeFen.Core.Settings.New;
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
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Text;
using Serilog;

namespace ObmeDor.UI.ModelServers
{
    public class ConfiguredProvisionedAzureSqlWarehouseServer : IConfiguredProvisionedAzureSqlWarehouseServer
    {
        private readonly IAzureSqlWarehouseServer warehouseServer;
        /// <summary>
        /// Shared state object; only BulkCopyBatchSize is read from it.
        /// </summary>
        private readonly IProvisionedAzureSqlWarehouseServerState state;
        private readonly TenantAlias tenantAlias;
        private readonly AzureSqlServerCommandExecutorFactory commandExecutorFactory;
        private readonly ILogger logger;

        public ConfiguredProvisionedAzureSqlWarehouseServer(
            IAzureSqlWarehouseServer warehouseServer,
            IProvisionedAzureSqlWarehouseServerState state,
            IProvisionedAzureSqlServerConnectionInfo connectionInfo,
            TenantAlias tenantAlias,
            AzureSqlServerCommandExecutorFactory commandExecutorFactory,
            ILogger logger)
        {
            this.warehouseServer = warehouseServer;
            this.state = state;
            this.tenantAlias = tenantAlias;
            this.commandExecutorFactory = commandExecutorFactory;
            this.logger = logger;

            ConnectionInfo = connectionInfo;
            // No connection test runs at construction, so until RefreshConnectionStatus is called
            // the status reports success with an empty message.
            LastKnownConnectionStatus = new SuccessfulActionResult(string.Empty);
        }

        public IProvisionedAzureSqlServerConnectionInfo ConnectionInfo { get; }

        public void RefreshConnectionStatus()
        {
            // Runs a blocking test with no way to cancel it, then stores the result for
            // TestWarehouseCreation.
            LastKnownConnectionStatus = TestWarehouseConnection(CancellationToken.None);
        }

        /// <summary>
        /// This and IsConnectionStatusFresh are constant true and do not depend on
        /// LastKnownConnectionStatus.
        /// </summary>
        public bool WasLastConnectionAttemptSuccessful => true;

        public bool IsConnectionStatusFresh => true;

        /// <summary>
        /// Each read builds a new factory, so model names are checked against their tenant-prefixed
        /// form.
        /// </summary>
        public IModelNameCheckerFactory NameCheckerFactory =>
            new ProvisionedAzureSqlNameCheckerFactory(DatabaseNameGenerator);

        public IWarehouseConnectionProvider CreateWarehouseConnectionProvider(IReadOnlyDatabaseOwner owner)
        {
            // The owner is wrapped so that the provider sees the prefixed database name, for
            // example "Sales" becomes "t1 Sales" for tenant alias "t1".
            return warehouseServer.CreateWarehouseConnectionProvider(
                ServerConnectionInfo,
                ConnectionInfo.AzureSqlWarehouseDatabaseType,
                ConnectionInfo.ElasticPoolName,
                CreateOrganizationOwner(owner),
                BulkCopyBatchSize,
                new SupportsAutoIncreaseMaxSize(true));
        }

        /// <summary>
        /// Rebuilt from ConnectionInfo on every read, so a change to ConnectionInfo takes effect on
        /// the next call.
        /// </summary>
        private AzureSqlServerConnectionInfo ServerConnectionInfo =>
            new AzureSqlServerConnectionInfo(
                ConnectionInfo.Server,
                ConnectionInfo.UserName,
                ConnectionInfo.Password,
                ConnectionInfo.Authentication,
                null,
                null);

        public IPluginRuleSet RuleSet => new EmptyPluginRuleSet();

        public IWarehouseCapabilities Capabilities => new AzureSqlWarehouseCapabilities();

        public INamedTableIdResolver CreateTableIdResolver(IReadOnlyDatabaseOwner databaseOwner)
        {
            // The database owner is not used, so every owner gets the same schema info.
            return new MsSqlServerWarehouseSchemaInfo(Capabilities);
        }

        public IWarehouseConnectionInfo CreateWarehouseConnectionInfo(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new AzureSqlAnalysisServicesWarehouseConnectionInfo(
                new AzureSqlConnectionInfo(ServerConnectionInfo, CreateOrganizationOwner(databaseOwner).DatabaseName));
        }

        public IQuerySqlGenerator GetSqlGenerator(IReadOnlyDatabaseOwner owner)
        {
            // Returns the server's single generator for every owner.
            return warehouseServer.SqlGenerator;
        }

        public IDataTypeNameGenerator GetDataTypeNameGenerator()
        {
            return new MsSqlServerQueryDataTypeNameGenerator();
        }

        public ActionResult LastKnownConnectionStatus { get; set; }

        public ActionResult TestWarehouseCreation()
        {
            // Does not contact the server; it returns whatever status was stored last.
            return LastKnownConnectionStatus;
        }

        public ActionResult TestWarehouseConnection(CancellationToken cancellationToken)
        {
            // The using block disposes the executor on both the success path and the failure path.
            using (var commandExecutor = commandExecutorFactory.CreateCommandExecutor(
                ServerConnectionInfo,
                ConnectionInfo.AzureSqlWarehouseDatabaseType,
                new NoAccessTokenProvider(),
                ConnectionInfo.ElasticPoolName))
            {
                try
                {
                    // Used only as a probe: the edition it returns is discarded, and reaching the
                    // next line means the connection worked.
                    commandExecutor.GetSqlServerEdition(cancellationToken);

                    return new SuccessfulActionResult(ModelServerConnectionText.Message_WarehouseConnectionSuccessful);
                }
                catch (WarehouseException ex)
                {
                    logger.Error(ex, "Failed to connect to Provisioned AzureSql server: {Server}", ConnectionInfo.Server);
                    // Only WarehouseException is turned into a failed result; any other exception
                    // passes up to the caller.
                    return new FailedActionResult(
                        ModelServerText.CouldNotConnectToProvisionedAzureSqlServer.FormatWith(ex.Message));
                }
            }
        }

        public string GetPhysicalDatabaseName(string databaseName)
        {
            return DatabaseNameGenerator.CreateName(databaseName);
        }

        /// <summary>
        /// The value comes from the state object, which ProvisionedAzureSqlWarehouseServerState
        /// sets to 20_000 unless it is given another size.
        /// </summary>
        public int BulkCopyBatchSize => state.BulkCopyBatchSize;

        private OrganizationDatabaseOwner CreateOrganizationOwner(IReadOnlyDatabaseOwner owner)
        {
            return new OrganizationDatabaseOwner(owner, DatabaseNameGenerator);
        }

        /// <summary>
        /// A new generator is created on each access, always bound to this server's tenant alias.
        /// </summary>
        private ProvisionedAzureSqlDatabaseNameGenerator DatabaseNameGenerator =>
            new ProvisionedAzureSqlDatabaseNameGenerator(tenantAlias);

        /// <summary>
        /// Adapter that passes the wrapped owner through unchanged except for DatabaseName, which
        /// is prefixed each time it is read.
        /// </summary>
        private class OrganizationDatabaseOwner : IReadOnlyDatabaseOwner, IHasDomainId
        {
            private readonly IReadOnlyDatabaseOwner owner;
            private readonly IProvisionedAzureSqlDatabaseNameGenerator databaseNameGenerator;

            public OrganizationDatabaseOwner(
                IReadOnlyDatabaseOwner owner,
                IProvisionedAzureSqlDatabaseNameGenerator databaseNameGenerator)
            {
                this.owner = owner;
                this.databaseNameGenerator = databaseNameGenerator;
            }

            public DomainObjectId Id
            {
                // The wrapped owner must also implement IHasDomainId, or this cast throws
                // InvalidCastException.
                get { return ((IHasDomainId) owner).Id; }
            }

            public string DatabaseName
            {
                get { return databaseNameGenerator.CreateName(owner.DatabaseName); }
            }

            public Collation LastKnownCollation
            {
                get { return owner.LastKnownCollation; }
            }
        }
    }
}
