/*
 * Creates, renames, drops and inspects Azure SQL databases at server level. Creating a database
 * uses two statements: a CREATE DATABASE whose edition and service objective come from the
 * database type fixed in the constructor, then an ALTER that turns on encryption. CreateDatabase
 * runs them one at a time through the query executor, while GetDatabaseCreationScript returns them
 * as one GO-separated text. Rename, drop, existence, edition, version and service-objective calls
 * go straight to the inner server command executor. Diagnostic text is built from six probes, and
 * a probe that fails drops out instead of failing the whole report.
 */
namespace ObmeDor.Warehouse.AzureSql;

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;

/// <summary>
/// Server Command Executor for Azure SQL
/// </summary>
public class AzureSqlServerCommandExecutor : IAzureSqlServerCommandExecutor
{
    private readonly IIdentifierSqlGenerator querySqlGenerator;
    private readonly ICollationNameGenerator collationNameGenerator;
    private readonly IServerQueryExecutor queryExecutor;
    private readonly IServerCommandExecutor serverCommandExecutor;
    /// <summary>
    /// Chooses which of the four CREATE DATABASE forms CreateDatabaseQuery emits; any other value
    /// makes both creation and script generation throw.
    /// </summary>
    private readonly AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType;
    /// <summary>
    /// Read only for the ElasticPool type, where it is bracket-quoted into the ELASTIC_POOL clause.
    /// </summary>
    private readonly string elasticPoolName;

    /// <summary>
    /// Initializes a new instance of the <see cref="AzureSqlServerCommandExecutor"/> class.
    /// </summary>
    /// <param name="querySqlGenerator">The querySqlGenerator</param>
    /// <param name="collationNameGenerator">The collationNameGenerator</param>
    /// <param name="queryExecutor">The queryExecutor</param>
    /// <param name="serverCommandExecutor">The serverCommandExecutor</param>
    /// <param name="azureSqlWarehouseDatabaseType">The azureSqlWarehouseDatabaseType</param>
    /// <param name="elasticPoolName">The elasticPoolName</param>
    public AzureSqlServerCommandExecutor(
        IIdentifierSqlGenerator querySqlGenerator,
        ICollationNameGenerator collationNameGenerator,
        IServerQueryExecutor queryExecutor,
        IServerCommandExecutor serverCommandExecutor,
        AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType,
        string elasticPoolName)
    {
        this.querySqlGenerator = querySqlGenerator;
        this.collationNameGenerator = collationNameGenerator;
        this.queryExecutor = queryExecutor;
        this.serverCommandExecutor = serverCommandExecutor;
        this.azureSqlWarehouseDatabaseType = azureSqlWarehouseDatabaseType;
        this.elasticPoolName = elasticPoolName;
    }

    /// <summary>
    /// Creates a database with a given name and collation.
    /// </summary>
    /// <param name="databaseName">The database name.</param>
    /// <param name="collation">The database collation.</param>
    /// <param name="maxSize">The database maximum size.</param>
    public void CreateDatabase(string databaseName, Collation collation, SizeInGigabytes maxSize)
    {
        // Only SqlException is translated into
        // MsSqlServerWarehouseDatabaseCreationFailedException. Any other exception propagates
        // unchanged, including the ArgumentOutOfRangeException for an unknown database type.
        try
        {
            // The statements run separately and in yield order, so the database exists before the
            // encryption ALTER targets it; a SqlException from CREATE leaves the loop before the
            // ALTER runs.
            GetDatabaseCreationScripts(databaseName, collation, maxSize)
                .ForEach(query => this.queryExecutor.ExecuteNonQuery(query));
        }
        catch (SqlException e)
        {
            throw new MsSqlServerWarehouseDatabaseCreationFailedException(e);
        }
    }

    /// <summary>
    /// Get create database script with given name and collation.
    /// </summary>
    /// <param name="databaseName">The database name.</param>
    /// <param name="collation">The database collation.</param>
    /// <param name="maxSize">The database maximum size.</param>
    /// <returns>The databae creation script.</returns>
    public string GetDatabaseCreationScript(string databaseName, Collation collation, SizeInGigabytes maxSize)
    {
        // GO is a batch separator read by SQL tools, not a T-SQL statement. The result is
        // therefore the CREATE line, a line holding only GO, then the ALTER ... SET ENCRYPTION ON
        // line, for running in such a tool rather than through CreateDatabase.
        return GetDatabaseCreationScripts(databaseName, collation, maxSize)
            .Join(Environment.NewLine + "GO" + Environment.NewLine);
    }

    /// <summary>
    /// Both the executed path and the script path take their statements from here, so they list the
    /// same statements; as an iterator it builds each string only when enumerated.
    /// </summary>
    private IEnumerable<string> GetDatabaseCreationScripts(string databaseName, Collation collation, SizeInGigabytes maxSize)
    {
        yield return CreateDatabaseQuery(databaseName, collation, maxSize);
        yield return $"ALTER DATABASE {this.querySqlGenerator.GenerateSql(databaseName)} SET ENCRYPTION ON";
    }

    private string CreateDatabaseQuery(string databaseName, Collation collation, SizeInGigabytes maxSize)
    {
        var collationName = this.collationNameGenerator.GenerateName(collation);
        // StandardS1 and the two GeneralPurpose values set EDITION and a fixed SERVICE_OBJECTIVE,
        // while ElasticPool sets no edition and names the pool instead. Every branch sets
        // CATALOG_COLLATION = DATABASE_DEFAULT, so metadata uses the database collation, and
        // MAXSIZE is the string form of maxSize followed by GB.
        switch (azureSqlWarehouseDatabaseType)
        {
            case AzureSqlWarehouseDatabaseType.StandardS1:
                return $@"CREATE DATABASE {this.querySqlGenerator.GenerateSql(databaseName)} COLLATE {collationName} (MAXSIZE = {maxSize} GB, EDITION = 'standard', SERVICE_OBJECTIVE = 'S1') WITH CATALOG_COLLATION = DATABASE_DEFAULT";
            case AzureSqlWarehouseDatabaseType.GeneralPurpose2:
                return $@"CREATE DATABASE {this.querySqlGenerator.GenerateSql(databaseName)} COLLATE {collationName} (MAXSIZE = {maxSize} GB, EDITION = 'GeneralPurpose', SERVICE_OBJECTIVE = 'GP_Gen5_2' ) WITH CATALOG_COLLATION = DATABASE_DEFAULT";
            case AzureSqlWarehouseDatabaseType.GeneralPurpose4:
                return $@"CREATE DATABASE {this.querySqlGenerator.GenerateSql(databaseName)} COLLATE {collationName} (MAXSIZE = {maxSize} GB, EDITION = 'GeneralPurpose', SERVICE_OBJECTIVE = 'GP_Gen5_4' ) WITH CATALOG_COLLATION = DATABASE_DEFAULT";
            case AzureSqlWarehouseDatabaseType.ElasticPool:
                // Inside brackets a closing bracket is escaped by doubling it, so a pool named
                // pool]1 is written as [pool]]1].
                return $@"CREATE DATABASE {this.querySqlGenerator.GenerateSql(databaseName)} COLLATE {collationName} (MAXSIZE = {maxSize} GB, SERVICE_OBJECTIVE = ELASTIC_POOL (name = [{this.elasticPoolName?.Replace("]", "]]")}])) WITH CATALOG_COLLATION = DATABASE_DEFAULT";
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Renames a database with a given name.
    /// </summary>
    /// <param name="databaseName">The database name.</param>
    /// <param name="newDatabaseName">The database new name.</param>
    public void RenameDatabase(string databaseName, string newDatabaseName)
    {
        // In the graph built by AzureSqlServerCommandExecutorFactory, serverCommandExecutor runs
        // on the same server query executor that this class receives as queryExecutor.
        this.serverCommandExecutor.RenameDatabase(databaseName, newDatabaseName);
    }

    /// <inheritdoc />
    public void DropDatabase(string databaseName)
    {
        this.serverCommandExecutor.DropDatabase(databaseName);
    }

    /// <inheritdoc />
    public string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
        => GetDiagnosticInformation(databaseName, cancellationToken)
            .Select(kv => $"{kv.diagnosticsKey}: {kv.diagnosticValue}")
            .Join(Environment.NewLine);

    /// <inheritdoc />
    public bool DatabaseExists(string databaseName, CancellationToken cancellationToken)
        => this.serverCommandExecutor.DatabaseExists(databaseName, cancellationToken);

    /// <inheritdoc />
    public string GetSqlServerEdition(CancellationToken cancellationToken)
        => this.serverCommandExecutor.GetSqlServerEdition(cancellationToken);

    /// <inheritdoc />
    public Version GetSqlServerVersion(CancellationToken cancellationToken)
        => this.serverCommandExecutor.GetSqlServerVersion(cancellationToken);

    /// <summary>
    /// Each value is given as a lambda so GetDiagnostic can call it inside its own try block. A
    /// probe that throws, such as the server-name or service-objective query, yields None and adds
    /// no line, and the remaining entries keep their order. When all probes succeed,
    /// RetrieveDiagnosticInformation returns six lines, from 'Server: ...' through 'Database:
    /// Sales' to 'Service Level Objective: ...'. Product and Edition are constants, not read from
    /// the server.
    /// </summary>
    private IEnumerable<(string diagnosticsKey, string diagnosticValue)> GetDiagnosticInformation(
         string databaseName,
         CancellationToken cancellationToken)
        => new Maybe<(string diagnosticsKey, string diagnosticValue)>[]
            {
                GetDiagnostic(
                    "Server",
                    () => this.serverCommandExecutor.GetServerName(cancellationToken)),
                GetDiagnostic(
                    "Database",
                    () => databaseName),
                GetDiagnostic(
                    "Version",
                    () => $"{this.serverCommandExecutor.GetSqlServerVersion(cancellationToken)}"),
                GetDiagnostic(
                    "Product",
                    () => "Microsoft SQL Server"),
                GetDiagnostic(
                    "Edition",
                    () => "SQL Azure"),
                GetDiagnostic(
                    "Service Level Objective",
                    () => GetServiceObjective(databaseName, cancellationToken)),
            }.Values();

    /// <inheritdoc />
    public string GetServiceObjective(string databaseName, CancellationToken cancellationToken) =>
        this.serverCommandExecutor.GetServiceObjective(databaseName, cancellationToken);

    /// <summary>
    /// Pairs the key with the result of action as a present Maybe, or returns None when action
    /// throws. Exceptions for which AlwaysThrow() is true are not caught, so they abort the whole
    /// diagnostic report.
    /// </summary>
    private static Maybe<(string diagnosticsKey, string diagnosticValue)> GetDiagnostic(
        string diagnosticKey,
        Func<string> action)
    {
        try
        {
            return MaybeEx.Maybe((diagnosticKey, action()));
        }
        catch (Exception e) when (!e.AlwaysThrow())
        {
            return Maybe.None<(string diagnosticsKey, string diagnosticValue)>();
        }
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Disposes both inner executors, the query executor first and then the server command
        // executor.
        this.queryExecutor.Dispose();
        this.serverCommandExecutor.Dispose();
    }
}
