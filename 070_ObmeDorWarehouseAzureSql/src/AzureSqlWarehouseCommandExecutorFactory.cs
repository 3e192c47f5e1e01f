/*
 * Builds the full database-level command executor for one Azure SQL warehouse. A database
 * connection factory, decorated like the server-level one, feeds a refreshable pool and a database
 * query executor. A retrying wrapper around that executor serves the table and index services and
 * the main executor, while the history service uses the non-retrying one. Server-level work goes
 * through a lazily created server command executor, so that graph is built only when such an
 * operation is first used. Everything is passed into AzureSqlWarehouseCommandExecutor, which is
 * returned inside an exception-handling wrapper.
 */
namespace ObmeDor.Warehouse.AzureSql;

using System;
using Autofac.AttributeExtensions;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using ObmeDor.Warehouse.MsSqlServer.Upgraders;
using Pelvazo.Utilities;

/// <summary>
/// Factory that creates <see cref="AzureSqlWarehouseCommandExecutor"/>
/// </summary>
[SingleInstance]
internal class AzureSqlWarehouseCommandExecutorFactory
{
    private readonly IDbCommandFactory dbCommandFactory;
    private readonly IRestResultTableIdProvider restResultTableIdProvider;
    private readonly AzureSqlServerCommandExecutorFactory commandExecutorFactory;
    /// <summary>
    /// Only stored and passed through to the executor; this factory does not read it.
    /// </summary>
    private readonly ProvisionedAzureWarehouseSizeBufferGB provisionedAzureWarehouseSizeBufferGB;
    private readonly IMsSqlServerSqlDataTypeConverter sqlDataTypeConverter;
    private readonly IMsSqlServerSchemaDataTypeConverter schemaDataTypeConverter;
    private readonly ISqlServerCollationParser collationParser;
    private readonly IDelayer delayer;

    /// <summary>
    /// Initializes a new instance of the <see cref="AzureSqlWarehouseCommandExecutorFactory"/> class. 
    /// </summary>
    public AzureSqlWarehouseCommandExecutorFactory(
        IDbCommandFactory dbCommandFactory,
        IRestResultTableIdProvider restResultTableIdProvider,
        AzureSqlServerCommandExecutorFactory commandExecutorFactory,
        ProvisionedAzureWarehouseSizeBufferGB provisionedAzureWarehouseSizeBufferGb,
        IMsSqlServerSqlDataTypeConverter sqlDataTypeConverter,
        IMsSqlServerSchemaDataTypeConverter schemaDataTypeConverter,
        ISqlServerCollationParser collationParser,
        IDelayer delayer)
    {
        this.dbCommandFactory = dbCommandFactory;
        this.restResultTableIdProvider = restResultTableIdProvider;
        this.commandExecutorFactory = commandExecutorFactory;
        this.provisionedAzureWarehouseSizeBufferGB = provisionedAzureWarehouseSizeBufferGb;
        this.sqlDataTypeConverter = sqlDataTypeConverter;
        this.schemaDataTypeConverter = schemaDataTypeConverter;
        this.collationParser = collationParser;
        this.delayer = delayer;
    }

    /// <summary>
    /// Creates the warehouse command executor.
    /// </summary>
    /// <param name="connectionInfo">The Azure SQL warhouse connection info.</param>
    /// <param name="ownerId">The owner id.</param>
    /// <param name="allModelsLimitInfoManager">The all models limit info manager.</param>
    /// <param name="azureSqlWarehouseDefaultSizeCalculator">The Azure SQL warehouse default size calculator.</param>
    /// <param name="accessTokenProvider">The access token provider.</param>
    /// <returns>The <see cref="IWarehouseCommandExecutor"/>.</returns>
    public IWarehouseCommandExecutor CreateWarehouseCommandExecutor(
        AzureSqlWarehouseConnectionInfo connectionInfo,
        Guid ownerId,
        IAllModelsLimitInfoManager allModelsLimitInfoManager,
        IAzureSqlWarehouseDefaultSizeCalculator azureSqlWarehouseDefaultSizeCalculator,
        IAccessTokenProvider accessTokenProvider)
    {
        var queryExecutor = new SqlQueryExecutor(new MsSqlServerQueryDataReader(sqlDataTypeConverter), dbCommandFactory);
        // Built from the database connection info, whereas the lazy server executor below uses
        // only its ServerConnectionInfo.
        var connectionFactory = new AzureSqlDatabaseConnectionFactory(connectionInfo.DatabaseConnectionInfo, accessTokenProvider);
        var decoratedConnectionFactory = CreateDecoratedConnectionFactory(connectionFactory);
        var databaseQueryExecutor = new DatabaseQueryExecutor(
            queryExecutor,
            new RefreshableConnectionPoolFactory(decoratedConnectionFactory, connectionFactory));
        // Building the server executor graph is deferred until one of its members is called; the
        // database type and elastic pool name decide how it would create a database.
        var commandExecutor =
            new LazyAzureSqlServerCommandExecutor(
                this.commandExecutorFactory,
                connectionInfo.DatabaseConnectionInfo,
                connectionInfo.AzureSqlWarehouseDatabaseType,
                connectionInfo.ElasticPoolName,
                accessTokenProvider);
        // Wraps the same databaseQueryExecutor rather than opening a second pool, and serves the
        // main executor and the table and index services.
        var retryableDatabaseQueryExecutor = new RetryingSqlDatabaseQueryExecutor(
            databaseQueryExecutor,
            this.delayer);

        // One schema info instance and one data type name generator are shared by the SQL
        // generator, the table service and the executor, so they all use the same schema layout
        // and type names.
        var azureSqlSchemaInfo = AzureSqlWarehouseSchemaInfo.Default;
        var sqlGenerator = new MsSqlServerIdentifierSqlGenerator();
        var queryDataTypeNameGenerator = new MsSqlServerQueryDataTypeNameGenerator();
        var warehouseSqlGenerator = new AzureSqlWarehouseQuerySqlGenerator(
            sqlGenerator,
            azureSqlSchemaInfo,
            queryDataTypeNameGenerator);
        // Builds modification SQL on top of the query SQL generator.
        var warehouseModifySqlGenerator =
            new AzureSqlModifySqlGenerator(warehouseSqlGenerator);

        var warehouseTableService = new WarehouseTableService(
            retryableDatabaseQueryExecutor,
            warehouseSqlGenerator,
            warehouseModifySqlGenerator, azureSqlSchemaInfo, queryDataTypeNameGenerator);

        // Unlike the table and index services, history works on the non-retrying executor.
        var historyService = new WarehouseHistoryService(databaseQueryExecutor, warehouseSqlGenerator);
        var warehouseIndexService = new WarehouseIndexService(retryableDatabaseQueryExecutor, warehouseSqlGenerator);

        // The warehouse name is the database from the connection info. The identifier combines
        // server and database, and the last argument comes from classifying the server name as a
        // Fabric server.
        var warehouseCommandExecutor = new AzureSqlWarehouseCommandExecutor(
            new WarehouseDatabaseName(connectionInfo.DatabaseConnectionInfo.Database),
            connectionInfo.BulkCopyBatchSize,
            azureSqlSchemaInfo,
            queryDataTypeNameGenerator,
            connectionInfo.SupportsAutoIncreaseMaxSize,
            ownerId,
            schemaDataTypeConverter,
            commandExecutor,
            new WarehouseUpgraderProvider().CreateUpgrader(),
            collationParser,
            retryableDatabaseQueryExecutor,
            warehouseTableService,
            historyService,
            warehouseIndexService,
            sqlGenerator,
            warehouseModifySqlGenerator,
            allModelsLimitInfoManager,
            provisionedAzureWarehouseSizeBufferGB,
            azureSqlWarehouseDefaultSizeCalculator,
            new MsSqlBulkCopier(),
            delayer,
            restResultTableIdProvider,
            CreateIdentifier(connectionInfo.DatabaseConnectionInfo),
            SqlServerClassification.IsFabricServer(connectionInfo.DatabaseConnectionInfo.ServerConnectionInfo.Server));
        // Only the wrapper is returned, so callers never hold the bare executor.
        var exceptionHandlingWarehouseCommandExecutor = new WarehouseExceptionHandlingWarehouseCommandExecutor(
            warehouseCommandExecutor,
            new MsSqlServerWarehouseExceptionHandlingStrategy());
        return exceptionHandlingWarehouseCommandExecutor;
    }

    /// <summary>
    /// Same decorator order as in the server-level factory: retry inside, exception translation
    /// outside.
    /// </summary>
    private IConnectionFactory CreateDecoratedConnectionFactory(IConnectionFactory innerConnectionFactory)
    {
        return
            new MsSqlServerWarehouseExceptionHandlingConnectionFactory(
                new MsSqlServerTimeoutRetryConnectionFactory(innerConnectionFactory, this.delayer));
    }

    /// <summary>
    /// Server name plus database name, both taken from the database connection info.
    /// </summary>
    private static WarehouseIdentifier CreateIdentifier(AzureSqlConnectionInfo databaseConnectionInfo)
        => WarehouseIdentifier.Create(
            databaseConnectionInfo.ServerConnectionInfo.Server,
            databaseConnectionInfo.Database);
}
