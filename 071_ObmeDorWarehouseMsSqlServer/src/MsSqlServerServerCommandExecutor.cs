/*
 * Runs server-level SQL Server administration: creating, renaming and dropping databases, plus
 * collecting diagnostics. Database creation is one fixed, ordered series of statements produced
 * lazily by a single iterator. CreateDatabase runs them one at a time; GetDatabaseCreationScript
 * joins them into one script with GO separators. Rename and drop first force single-user mode and
 * then pass the work to the generic server command executor. Diagnostics are gathered field by
 * field, and a field whose lookup throws is left out. Dispose releases only the query executor.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Text;
namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerServerCommandExecutor : IMsSqlServerServerCommandExecutor
    {
        private readonly IQuerySqlGenerator _querySqlGenerator;
        private readonly ICollationNameGenerator _collationNameGenerator;
        private readonly IServerQueryExecutor _serverQueryExecutor;
        private readonly IServerCommandExecutor _serverCommandExecutor;

        /// <summary>
        /// Applied to both the primary data file and the history file.
        /// </summary>
        private const string DefaultDatabaseAutoGrowthSql = "10%";

        public MsSqlServerServerCommandExecutor(IQuerySqlGenerator querySqlGenerator,
            ICollationNameGenerator collationNameGenerator, IServerQueryExecutor queryExecutor
            , IServerCommandExecutor serverCommandExecutor)
        {
            _querySqlGenerator = querySqlGenerator;
            _collationNameGenerator = collationNameGenerator;
            _serverQueryExecutor = queryExecutor;
            _serverCommandExecutor = serverCommandExecutor;
        }

        public void CreateDatabase(string databaseName, Collation collation)
        {
            try
            {
                // Statements run in order as the iterator yields them. If one fails, the earlier
                // ones stay applied and the later ones are never generated.
                GetDatabaseCreationScripts(databaseName, collation)
                    .ForEach(s => _serverQueryExecutor.ExecuteNonQuery(s));
            }
            catch (SqlException e)
            {
                // Only SqlException is wrapped; any other exception propagates unchanged.
                throw new MsSqlServerWarehouseDatabaseCreationFailedException(e);
            }
        }

        public string GetDatabaseCreationScript(string databaseName, Collation collation)
        {
            // The GO separators put each statement in its own batch, so the script matches what
            // CreateDatabase runs one statement at a time.
            return GetDatabaseCreationScripts(databaseName, collation)
                .Join(Environment.NewLine + "GO" + Environment.NewLine);
        }

        private IEnumerable<string> GetDatabaseCreationScripts(string databaseName, Collation collation)
        {
            // A partially contained database can only be created when the server option "contained
            // database authentication" is 1, so this statement must come before CREATE DATABASE.
            yield return @"IF NOT EXISTS (
    SELECT value
    FROM sys.configurations
    WHERE name = N'contained database authentication' AND value = 1
)
BEGIN
    EXEC sp_configure @configname=contained_database_authentication, @configvalue=1
    RECONFIGURE
END";
            yield return CreateDatabaseQuery(databaseName, collation);
            // this must be run AFTER the database has been created
            var databaseNameSql = _querySqlGenerator.GenerateSql(databaseName);
            yield return $"ALTER DATABASE {databaseNameSql} SET RECOVERY SIMPLE";
            // The NAME uses the database's own name as the logical data file name, which is the
            // default name SQL Server gives the primary data file.
            yield return $"ALTER DATABASE {databaseNameSql} MODIFY FILE (NAME={databaseNameSql}" +
                    $",FILEGROWTH={DefaultDatabaseAutoGrowthSql})";
            // The filegroup must exist before the next statement can add a file to it.
            yield return CreateHistoryFileGroup(databaseName);
            yield return CreateFileForHistoryFileGroup(databaseName);
        }

        private string CreateHistoryFileGroup(string databaseName)
        {
            return $"ALTER DATABASE {_querySqlGenerator.GenerateSql(databaseName)} ADD FILEGROUP [History]";
        }

        /// <summary>
        /// For database Sales, the logical file is Sales_history and the physical file is the
        /// instance default data path plus Sales_history.ndf. The path is only known on the server,
        /// so the ALTER statement is assembled as dynamic SQL. QUOTENAME and the REPLACE calls that
        /// double single quotes keep names containing quotes valid inside the built text.
        /// </summary>
        private string CreateFileForHistoryFileGroup(string databaseName)
        {
            return $@"
DECLARE @databaseName sysname = {_querySqlGenerator.GenerateSql(new QLiteral(SqlGraph.DataTypes.SqlStringDataType.Default,
 databaseName))};
DECLARE @fileName nvarchar(max) = @databaseName + '_history';
DECLARE @filePath nvarchar(max);
SELECT @filePath = CAST(SERVERPROPERTY('InstanceDefaultDataPath') AS VARCHAR(256)) + @fileName + '.ndf'

DECLARE @sql AS nvarchar(max);
SET @sql = 'ALTER DATABASE ' + QUOTENAME(@databaseName)
        + ' ADD FILE (NAME=''' + REPLACE(@fileName, '''', '''''') + ''', FILENAME=''' + REPLACE(@filePath, '''', '''''') +  ''', FILEGROWTH={DefaultDatabaseAutoGrowthSql}) TO FILEGROUP [History]';
EXEC(@sql);";
        }

        private string CreateDatabaseQuery(string databaseName, Collation collation)
        {
            // The collation generator turns the Collation value into the name placed after
            // COLLATE.
            var collationName = _collationNameGenerator.GenerateName(collation);
            return $"CREATE DATABASE {_querySqlGenerator.GenerateSql(databaseName)} " +
                   $"CONTAINMENT = PARTIAL COLLATE {collationName}";
        }

        public void RenameDatabase(string databaseName, string newDatabaseName)
        {
            // ROLLBACK IMMEDIATE disconnects other sessions and rolls back their open
            // transactions, so the rename is not blocked by other users.
            var setSingleUserScript = $"ALTER DATABASE {_querySqlGenerator.GenerateSql(databaseName)} SET " +
                                      "SINGLE_USER WITH ROLLBACK IMMEDIATE;";
            _serverQueryExecutor.ExecuteNonQuery(setSingleUserScript);
            var renamed = false;
            try
            {
                // renamed becomes true only if this call returns normally.
                _serverCommandExecutor.RenameDatabase(databaseName, newDatabaseName);
                renamed = true;
            }
            finally
            {
                // Uses the new name only once the rename has succeeded, otherwise the original name.
                var currentDatabaseName = renamed ? newDatabaseName : databaseName;
                var setMultiUserScript = $"ALTER DATABASE {_querySqlGenerator.GenerateSql(currentDatabaseName)} " +
                                         "SET MULTI_USER;";
                // This runs even when the rename throws, so the database is returned to multi-user
                // under whichever name it now has.
                _serverQueryExecutor.ExecuteNonQuery(setMultiUserScript);
            }
        }

        public void DropDatabase(string databaseName)
        {
            // Single-user mode with immediate rollback removes other connections before the drop
            // is passed on.
            var dropDatabaseScript = $"ALTER DATABASE {_querySqlGenerator.GenerateSql(databaseName)}" +
                $"\r\nSET SINGLE_USER WITH ROLLBACK IMMEDIATE";
            _serverQueryExecutor.ExecuteNonQuery(dropDatabaseScript);
            _serverCommandExecutor.DropDatabase(databaseName);
        }

        public bool IsSqlAzure(CancellationToken cancellationToken)
        {
            // An exact, case-sensitive comparison against the edition string the server reports.
            return GetSqlServerEdition(cancellationToken).Equals("SQL Azure");
        }

        public string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
        {
            // Each surviving pair becomes a line such as "Database: Sales".
            return GetSqlServerDiagnosticInformation(databaseName, cancellationToken)
                .Select(kv => $"{kv.Item1}: {kv.Item2}").Join(Environment.NewLine);
        }

        public bool DatabaseExists(string databaseName, CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.DatabaseExists(databaseName, cancellationToken);
        }

        public string GetSqlServerEdition(CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.GetSqlServerEdition(cancellationToken);
        }

        public Version GetSqlServerVersion(CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.GetSqlServerVersion(cancellationToken);
        }

        private IEnumerable<(string, string)> GetSqlServerDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
        {
            // Each field is wrapped separately, so one failing query drops only its own line, not
            // the whole report. Memory values get an MB suffix, for example "System Memory:
            // 16384MB".
            return Maybe.Values(
                GetDiagnostic("Server", () => _serverCommandExecutor.GetServerName(cancellationToken)),
                GetDiagnostic("Database", () => databaseName),
                GetDiagnostic("Version", () => $"{GetSqlServerVersion(cancellationToken)}"),
                GetDiagnostic("Product", () => "Microsoft SQL Server"),
                GetDiagnostic("Edition", () => GetSqlServerEdition(cancellationToken)),
                GetDiagnostic("OS Version", () => GetServerOsVersion(cancellationToken)),
                GetDiagnostic("Platform", () => GetServerPlatform(cancellationToken)),
                GetDiagnostic("System Memory", () => $"{GetSystemMemory(cancellationToken)}MB"),
                GetDiagnostic("Server Memory (current)", () => $"{GetCurrentServerMemory(cancellationToken)}MB"),
                GetDiagnostic("Server Memory (max)", () => $"{GetMaxServerMemory(cancellationToken)}MB"));
        }

        /// <summary>
        /// The delegate runs inside the try, so failures surface here. Exceptions that AlwaysThrow
        /// marks still propagate; all others become None.
        /// </summary>
        private static Maybe<(string, string)> GetDiagnostic(string diagnosticKey, Func<string> action)
        {
            try
            {
                return MaybeEx.Maybe((diagnosticKey, action()));
            }
            catch (Exception e) when (!e.AlwaysThrow())
            {
                return Maybe.None<(string, string)>();
            }
        }

        private string GetServerOsVersion(CancellationToken cancellationToken)
        {
            // Query from https://msdn.microsoft.com/en-us/library/Ee210797.aspx
            // Example of the value from the query: 10.0 (Build 14393).
            const string getVersion = @"CREATE TABLE #SVer(ID int,  Name  sysname, Internal_Value int, Value nvarchar(512))
INSERT #SVer EXEC master.dbo.xp_msver
SELECT
(select Value FROM #SVer WHERE Name = N'WindowsVersion') AS [Platform]
DROP TABLE #SVer";
            // Only the single scalar matters; the [Platform] column alias has no effect on the
            // result.
            return (string) _serverQueryExecutor.ExecuteScalar(getVersion, cancellationToken);
        }

        private string GetServerPlatform(CancellationToken cancellationToken)
        {
            // Query from https://msdn.microsoft.com/en-us/library/Ee210797.aspx
            // Example of the value from the query: Windows NT (NT x64).
            const string getServerPlatform = @"CREATE TABLE #SVer(ID int,  Name  sysname, Internal_Value int, Value nvarchar(512))
INSERT #SVer EXEC master.dbo.xp_msver
SELECT
(select Value FROM #SVer WHERE Name = N'Platform') AS [Platform]
DROP TABLE #SVer";
            return (string) _serverQueryExecutor.ExecuteScalar(getServerPlatform, cancellationToken);
        }

        private long GetSystemMemory(CancellationToken cancellationToken)
        {
            // Integer division converts KB to MB and truncates; for example, 16777216 KB gives
            // 16384.
            const string getSystemMemory = @"SELECT total_physical_memory_kb / 1024 FROM sys.dm_os_sys_memory";
            // The unboxing cast needs the scalar to be a boxed long, which matches the bigint
            // column being divided.
            return (long)_serverQueryExecutor.ExecuteScalar(getSystemMemory, cancellationToken);
        }

        private long GetCurrentServerMemory(CancellationToken cancellationToken)
        {
            const string getCurrentServerMemory = @"SELECT physical_memory_in_use_kb / 1024 FROM sys.dm_os_process_memory";
            return (long)_serverQueryExecutor.ExecuteScalar(getCurrentServerMemory, cancellationToken);
        }

        private int GetMaxServerMemory(CancellationToken cancellationToken)
        {
            const string getMaxServerMemory = @"SELECT value FROM sys.configurations WHERE name = N'max server memory (MB)'";
            // sys.configurations.value is sql_variant; the cast succeeds only when the underlying
            // boxed value is an int.
            return (int)_serverQueryExecutor.ExecuteScalar(getMaxServerMemory, cancellationToken);
        }

        public void Dispose()
        {
            // Only the query executor is disposed here; _serverCommandExecutor is not.
            _serverQueryExecutor.Dispose();
        }
    }
}
