/*
 * Delays building a server-level Azure SQL command executor until one of its operations is first
 * called. The constructor only captures the factory and connection settings in a Lazy. The first
 * member call runs AzureSqlServerCommandExecutorFactory.CreateCommandExecutor, and every later
 * call reuses that instance. Each operation is forwarded unchanged, and Dispose reaches the inner
 * executor only if it was created.
 */
namespace ObmeDor.Warehouse.AzureSql;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Settings;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// Lazy SQL server command executor
/// </summary>
[SuppressMessage(
    "Microsoft.Maintainability",
    "CA1506:AvoidExcessiveClassCoupling",
    Justification = "SQL Command executor required to create SQL Server warehouse")]
public class LazyAzureSqlServerCommandExecutor : IAzureSqlServerCommandExecutor
{
    /// <summary>
    /// Uses the default Lazy&lt;T&gt; mode, which is thread-safe: concurrent first calls create the
    /// executor once, and an exception from the factory is cached and rethrown on every later
    /// access.
    /// </summary>
    private readonly Lazy<IAzureSqlServerCommandExecutor> _executor;

    /// <summary>
    /// Initializes a new instance of the <see cref="LazyAzureSqlServerCommandExecutor" /> class.
    /// </summary>
    /// <param name="sqlServerCommandExecutorFactory">The SQL server command executor factory.</param>
    /// <param name="connectionInfo">The Azure SQL connection info.</param>
    /// <param name="azureSqlWarehouseDatabaseType">The DTU Azure Database Service Level Objective.</param>
    /// <param name="elasticPoolName">The name of the Database Elastic for Azure SQL Premium as warehouse source.</param>
    /// <param name="accessTokenProvider">The access token provider.</param>
    public LazyAzureSqlServerCommandExecutor(
        AzureSqlServerCommandExecutorFactory sqlServerCommandExecutorFactory,
        AzureSqlConnectionInfo connectionInfo,
        AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType,
        string elasticPoolName,
        IAccessTokenProvider accessTokenProvider)
    {
        // Only connectionInfo.ServerConnectionInfo is read, so the database part of the connection
        // info has no effect on the server executor.
        this._executor = new Lazy<IAzureSqlServerCommandExecutor>(
            () =>
                sqlServerCommandExecutorFactory.CreateCommandExecutor(
                    connectionInfo.ServerConnectionInfo,
                    azureSqlWarehouseDatabaseType,
                    accessTokenProvider,
                    elasticPoolName));
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Checking IsValueCreated avoids building a whole connection graph just to dispose it; if
        // no member was ever called, Dispose does nothing.
        if (this._executor.IsValueCreated)
        {
            this._executor.Value.Dispose();
        }
    }

    /// <inheritdoc />
    public void CreateDatabase(string databaseName, Collation collation, SizeInGigabytes maxSize)
    {
        // Each forwarding member reads Value, so whichever of them is called first triggers
        // creation.
        this._executor.Value.CreateDatabase(databaseName, collation, maxSize);
    }

    /// <inheritdoc />
    public string GetDatabaseCreationScript(string databaseName, Collation collation, SizeInGigabytes maxSize)
    {
        // Getting the script also creates the executor and its connection graph, even though only
        // text is produced.
        return this._executor.Value.GetDatabaseCreationScript(databaseName, collation, maxSize);
    }

    /// <inheritdoc />
    public void RenameDatabase(string databaseName, string newDatabaseName)
    {
        this._executor.Value.RenameDatabase(databaseName, newDatabaseName);
    }

    /// <inheritdoc />
    public void DropDatabase(string databaseName)
    {
        this._executor.Value.DropDatabase(databaseName);
    }

    /// <inheritdoc />
    public string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
        => this._executor.Value.RetrieveDiagnosticInformation(databaseName, cancellationToken);

    /// <inheritdoc />
    public bool DatabaseExists(string databaseName, CancellationToken cancellationToken)
        => this._executor.Value.DatabaseExists(databaseName, cancellationToken);

    /// <inheritdoc />
    public string GetSqlServerEdition(CancellationToken cancellationToken)
        => this._executor.Value.GetSqlServerEdition(cancellationToken);

    /// <inheritdoc />
    public Version GetSqlServerVersion(CancellationToken cancellationToken)
        => this._executor.Value.GetSqlServerVersion(cancellationToken);

    /// <inheritdoc />
    public string GetServiceObjective(string databaseName, CancellationToken cancellationToken) =>
        this._executor.Value.GetServiceObjective(databaseName, cancellationToken);
}
