namespace ObmeDor.Warehouse.AzureSql;

using System;
using System.Threading;
using GarmeFen.Core;
using ObmeDor.SqlGraph;

/// <summary>
/// Runs the server-level commands of an Azure SQL server (its master database): creating, renaming
/// and dropping warehouse databases, and reading the server's edition, version and a database's
/// service objective.
/// </summary>
public interface IAzureSqlServerCommandExecutor : IDisposable
{
    void CreateDatabase(string databaseName, Collation collation, SizeInGigabytes maxSize);

    string GetDatabaseCreationScript(string databaseName, Collation collation, SizeInGigabytes maxSize);

    void RenameDatabase(string databaseName, string newDatabaseName);

    void DropDatabase(string databaseName);

    string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken);

    bool DatabaseExists(string databaseName, CancellationToken cancellationToken);

    string GetSqlServerEdition(CancellationToken cancellationToken);

    Version GetSqlServerVersion(CancellationToken cancellationToken);

    string GetServiceObjective(string databaseName, CancellationToken cancellationToken);
}
