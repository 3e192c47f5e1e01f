/*
 * Builds a complete SQL Server warehouse command executor for one connection and owner. It
 * combines singleton collaborators that are injected once with generators and services that are
 * created fresh on every call. One schema info instance and one data type name generator are
 * shared by the query generator, the table service and the executor, so they all describe tables
 * the same way. The finished executor is wrapped in an exception handling layer before it is
 * returned.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse.MsSqlServer.Upgraders;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// Registered as a single instance, so the injected collaborators are shared by every executor this
/// factory creates.
/// </summary>
[SingleInstance]
class MsSqlServerWarehouseCommandExecutorFactory
{
    private readonly IMsSqlServerServerCommandExecutorFactory _serverCommandExecutorFactory;
    private readonly MsSqlServerDatabaseQueryExecutorFactory _databaseQueryExecutorFactory;
    private readonly IMsSqlServerSchemaDataTypeConverter _schemaDataTypeConverter;
    private readonly ISqlServerCollationParser _collationParser;
    private readonly IRestResultTableIdProvider _resultTableIdProvider;

    public MsSqlServerWarehouseCommandExecutorFactory(IMsSqlServerServerCommandExecutorFactory serverCommandExecutorFactory, MsSqlServerDatabaseQueryExecutorFactory databaseQueryExecutorFactory, IRestResultTableIdProvider resultTableIdProvider, IMsSqlServerSchemaDataTypeConverter schemaDataTypeConverter, ISqlServerCollationParser collationParser)
    {
        _serverCommandExecutorFactory = serverCommandExecutorFactory;
        _databaseQueryExecutorFactory = databaseQueryExecutorFactory;
        _resultTableIdProvider = resultTableIdProvider;
        _schemaDataTypeConverter = schemaDataTypeConverter;
        _collationParser = collationParser;
    }
    
    /// <summary>
    /// Each call builds a new object graph, so executors created for different connections share no
    /// query executor, services or bulk copier.
    /// </summary>
    public IWarehouseCommandExecutor CreateWarehouseCommandExecutor(MsSqlServerWarehouseConnectionInfo connectionInfo, Guid ownerId)
    {
        // The database-level query executor is shared by the table, history and index services and
        // by the command executor itself.
        var databaseQueryExecutor = _databaseQueryExecutorFactory.CreateDatabaseQueryExecutor(connectionInfo);
        // Only the server part of the connection info is used here, unlike the database-level
        // executor above.
        var serverCommandExecutor = new LazyMsSqlServerServerCommandExecutor(_serverCommandExecutorFactory, connectionInfo.DatabaseConnectionInfo.ServerConnectionInfo);
        var warehouseInfo = MsSqlServerWarehouseSchemaInfo.Default;
        var sqlGenerator = new MsSqlServerIdentifierSqlGenerator();
        var dataTypeNameGenerator = new MsSqlServerQueryDataTypeNameGenerator();
        // The query SQL generator depends on the identifier generator, the schema info and the
        // type name generator, so those are created first.
        var warehouseQuerySqlGenerator = new MsSqlServerWarehouseQuerySqlGenerator(sqlGenerator, warehouseInfo, dataTypeNameGenerator);
        // The modify generator is built on top of the query generator and is passed both to the
        // table service and to the executor.
        var modifySqlGenerator = new MsSqlServerModifySqlGenerator(warehouseQuerySqlGenerator);
        var tableService = new WarehouseTableService(databaseQueryExecutor, warehouseQuerySqlGenerator, modifySqlGenerator, warehouseInfo, dataTypeNameGenerator);
        var historyService = new WarehouseHistoryService(databaseQueryExecutor, warehouseQuerySqlGenerator);
        var indexService = new WarehouseIndexService(databaseQueryExecutor, warehouseQuerySqlGenerator);
        // The database name and bulk copy batch size are read from the connection info. A new
        // upgrader and a new bulk copier are created for this executor alone.
        var warehouseCommandExecutor = new MsSqlServerWarehouseCommandExecutor(new WarehouseDatabaseName(connectionInfo.DatabaseConnectionInfo.Database), connectionInfo.BulkCopyBatchSize, warehouseInfo, dataTypeNameGenerator, ownerId, _schemaDataTypeConverter, serverCommandExecutor, new WarehouseUpgraderProvider().CreateUpgrader(), _collationParser, databaseQueryExecutor, tableService, historyService, indexService, new MsSqlBulkCopier(), modifySqlGenerator, _resultTableIdProvider, CreateIdentifier(connectionInfo.DatabaseConnectionInfo));
        // Callers receive the wrapper, so failures from the inner executor go through the SQL
        // Server exception handling strategy.
        return new WarehouseExceptionHandlingWarehouseCommandExecutor(warehouseCommandExecutor, new MsSqlServerWarehouseExceptionHandlingStrategy());
    }
    
    /// <summary>
    /// The identifier combines the server name and the database name.
    /// </summary>
    static WarehouseIdentifier CreateIdentifier(MsSqlServerConnectionInfo databaseConnectionInfo) => WarehouseIdentifier.Create(databaseConnectionInfo.ServerConnectionInfo.Server, databaseConnectionInfo.Database);
}
