/*
 * Assembles the object graph behind a server-level Azure SQL command executor for one server
 * connection. A raw server connection factory is wrapped in timeout-retry and
 * exception-translating decorators, and both the raw and wrapped factories feed a refreshable
 * connection pool. One server query executor built on that pool is shared by the generic server
 * command executor and the Azure-specific executor, and the Azure-specific executor is returned
 * inside an exception-handling wrapper. The factory is registered as a single instance and keeps
 * no per-call state, so every call returns a new, independent graph.
 */
namespace ObmeDor.Warehouse.AzureSql;

using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Utilities;

/// <summary>
/// A command executor factory for SQL Azure
/// </summary>
[SingleInstance]
public class AzureSqlServerCommandExecutorFactory
{
    private readonly IDbCommandFactory dbCommandFactory;
    private readonly IMsSqlServerSqlDataTypeConverter sqlDataTypeConverter;
    private readonly IDelayer delayer;

    /// <summary>
    /// Initializes a new instance of the <see cref="AzureSqlServerCommandExecutorFactory"/> class.
    /// </summary>
    public AzureSqlServerCommandExecutorFactory(
        IDbCommandFactory dbCommandFactory,
        IMsSqlServerSqlDataTypeConverter sqlDataTypeConverter,
        IDelayer delayer)
    {
        this.dbCommandFactory = dbCommandFactory;
        this.sqlDataTypeConverter = sqlDataTypeConverter;
        this.delayer = delayer;
    }

    /// <summary>
    /// Creates a command executor.
    /// </summary>
    /// <param name="serverConnectionInfo">The Azure SQL server connection info.</param>
    /// <param name="azureSqlWarehouseDatabaseType">The azureSqlWarehouseDatabaseType</param>
    /// <param name="accessTokenProvider">The access token provider.</param>
    /// <param name="elasticPoolName">The elasticPoolName</param>
    /// <returns>The command executor.</returns>
    public IAzureSqlServerCommandExecutor CreateCommandExecutor(
        AzureSqlServerConnectionInfo serverConnectionInfo,
        AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType,
        IAccessTokenProvider accessTokenProvider,
        string elasticPoolName)
    {
        var queryExecutor = new SqlQueryExecutor(
            new MsSqlServerQueryDataReader(sqlDataTypeConverter),
            dbCommandFactory);
        var querySqlGenerator = new MsSqlServerIdentifierSqlGenerator();
        // Kept undecorated as well, because the pool factory below receives both the raw and the
        // decorated factory.
        var connectionFactory = new AzureSqlServerConnectionFactory(serverConnectionInfo, accessTokenProvider);
        var decoratedConnectionFactory = CreateDecoratedConnectionFactory(connectionFactory);
        // This one instance goes to both ServerCommandExecutor and AzureSqlServerCommandExecutor,
        // so both send their SQL through the same connection pool.
        var sqlServerQueryExecutor = new ServerQueryExecutor(
            queryExecutor,
            new RefreshableConnectionPoolFactory(decoratedConnectionFactory, connectionFactory));
        var sqlServerCommandExecutor = new ServerCommandExecutor(
            sqlServerQueryExecutor,
            querySqlGenerator);
        // The caller receives the exception-handling wrapper and never the bare executor; the
        // collation name generator is always the Windows one.
        return new ExceptionHandlingAzureSqlServerCommandExecutor(
            new AzureSqlServerCommandExecutor(
                querySqlGenerator,
                new WindowsCollationNameGenerator(),
                sqlServerQueryExecutor,
                sqlServerCommandExecutor,
                azureSqlWarehouseDatabaseType,
                elasticPoolName),
            new MsSqlServerWarehouseExceptionHandlingStrategy());
    }

    /// <summary>
    /// The retrying factory is the inner one, so the exception-handling factory sees only what the
    /// retry layer lets through.
    /// </summary>
    private IConnectionFactory CreateDecoratedConnectionFactory(IConnectionFactory innerConnectionFactory)
    {
        return
            new MsSqlServerWarehouseExceptionHandlingConnectionFactory(
                new MsSqlServerTimeoutRetryConnectionFactory(innerConnectionFactory, this.delayer));
    }
}
