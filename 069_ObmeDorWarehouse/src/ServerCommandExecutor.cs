/*
 * Issues server-level SQL Server commands and property lookups through a server query executor.
 * These check, rename and drop databases, and read the edition, version, server name and a
 * database's service objective.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Pelvazo.Exceptions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse {
    public class ServerCommandExecutor : IServerCommandExecutor {
        private readonly IServerQueryExecutor _queryExecutor;
        private readonly IIdentifierSqlGenerator _querySqlGenerator;

        public ServerCommandExecutor(IServerQueryExecutor queryExecutor, IIdentifierSqlGenerator querySqlGenerator) {
            _queryExecutor = queryExecutor;
            _querySqlGenerator = querySqlGenerator;
        }

        /// <summary>
        /// The name is sent as a parameter, so the check matches it as data rather than as SQL
        /// text.
        /// </summary>
        public bool DatabaseExists(string databaseName, CancellationToken cancellationToken) =>
            _queryExecutor.ExecuteExists("SELECT * FROM master.sys.sysdatabases WHERE name = @databaseName",
                new[] { new SqlParameter("databaseName", databaseName) }, cancellationToken);

        /// <summary>
        /// Database names cannot be parameters in ALTER or DROP DATABASE, so the generator turns
        /// them into identifier SQL that is embedded in the text. These calls take no cancellation
        /// token.
        /// </summary>
        public void RenameDatabase(string databaseName, string newDatabaseName) =>
            _queryExecutor.ExecuteNonQuery(
                $"ALTER DATABASE {_querySqlGenerator.GenerateSql(databaseName)} MODIFY NAME = {_querySqlGenerator.GenerateSql(newDatabaseName)};");

        public void DropDatabase(string databaseName) =>
            _queryExecutor.ExecuteNonQuery($"DROP DATABASE {_querySqlGenerator.GenerateSql(databaseName)}");

        public string GetSqlServerEdition(CancellationToken cancellationToken) =>
            (string)_queryExecutor.ExecuteScalar("SELECT SERVERPROPERTY(N'Edition')", cancellationToken);

        /// <summary>
        /// Version's string constructor parses the dotted ProductVersion text and throws if the
        /// value is null or not in that format.
        /// </summary>
        public Version GetSqlServerVersion(CancellationToken cancellationToken) =>
            new Version((string)_queryExecutor.ExecuteScalar("SELECT SERVERPROPERTY(N'ProductVersion')", cancellationToken));

        public string GetServerName(CancellationToken cancellationToken) =>
            (string)_queryExecutor.ExecuteScalar("SELECT SERVERPROPERTY(N'servername')", cancellationToken);

        public string GetServiceObjective(string databaseName, CancellationToken cancellationToken) {
            const string query = @"SELECT service_objective
FROM sys.database_service_objectives AS so
INNER JOIN sys.databases AS db
ON db.database_id = so.database_id
WHERE db.name = @databaseName";
            // A null name is sent as DBNull.Value, because a SqlParameter whose Value is null is
            // not sent at all. Under SQL's NULL comparison it then matches no row.
            return (string)_queryExecutor.ExecuteScalar(query,
                new[] { new SqlParameter("databaseName", (object)databaseName ?? DBNull.Value) }, cancellationToken);
        }

        public void Dispose() => _queryExecutor.Dispose();
    }
}
