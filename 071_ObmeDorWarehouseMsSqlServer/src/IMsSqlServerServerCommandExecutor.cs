/*
 * Declares server-level SQL Server operations: creating, scripting, dropping and renaming
 * databases, plus cancellable queries for database existence, server edition and version, SQL
 * Azure detection and diagnostics. Implementations are disposable, so whoever obtains an instance
 * owns it and must dispose it.
 */
using System;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerServerCommandExecutor : IDisposable
    {
        void CreateDatabase(string databaseName, Collation collation);
        string GetDatabaseCreationScript(string databaseName, Collation collation);
        void DropDatabase(string databaseName);
        void RenameDatabase(string databaseName, string newDatabaseName);
        bool IsSqlAzure(System.Threading.CancellationToken cancellationToken);
        string RetrieveDiagnosticInformation(string databaseName, System.Threading.CancellationToken cancellationToken);
        bool DatabaseExists(string databaseName, System.Threading.CancellationToken cancellationToken);
        string GetSqlServerEdition(System.Threading.CancellationToken cancellationToken);
        Version GetSqlServerVersion(System.Threading.CancellationToken cancellationToken);
    }
}
