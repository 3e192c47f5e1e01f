using System;
using System.Data.SqlClient;
using System.Threading;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Performs commands against a SQL Server instance (e.g. dropping databases, checking login permissions, detecting service tier etc).
    /// </summary>
    public interface IServerCommandExecutor : IDisposable
    {
        /// <summary>
        /// Tests whether a database exists on an Azure instance.
        /// </summary>
        bool DatabaseExists(string databaseName, CancellationToken cancellationToken);

        /// <summary>
        /// Renames the database.
        /// </summary>
        void RenameDatabase(string databaseName, string newDatabaseName);

        /// <summary>
        /// Drops the database.  Unceremoniously.
        /// </summary>
        void DropDatabase(string databaseName);

        /// <summary>
        /// Returns the server name reported by the instance.
        /// </summary>
        string GetServerName(CancellationToken cancellationToken);

        /// <summary>
        /// Returns the service objective of the current database if on Azure.
        /// </summary>
        string GetServiceObjective(string databaseName, CancellationToken cancellationToken);

        string GetSqlServerEdition(CancellationToken cancellationToken);

        /// <summary>
        /// Returns a System.Version, so versions compare numerically rather than as text.
        /// </summary>
        Version GetSqlServerVersion(CancellationToken cancellationToken);
    }
}
