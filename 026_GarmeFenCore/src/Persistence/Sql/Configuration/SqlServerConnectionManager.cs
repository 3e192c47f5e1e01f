/*
 * Every operation goes through Run, which enters the impersonation scope for the server
 * credentials, opens a SqlConnection to the named database and hands it to a callback. Execute and
 * Scalar build parameterized commands on that connection. Statements that need a database or login
 * name as an identifier pass it as a parameter and build dynamic SQL with QUOTENAME, because DDL
 * takes no parameters for names. The check methods turn expected failures into results or false.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Autofac.AttributeExtensions;
using DbUp;
using GarmeFen.Core.Persistence.Sql.UpgradeScripts;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql.Configuration
{
	/// <summary>
	/// The portal database's SQL Server side, through System.Data.SqlClient: connection and permission checks,
	/// creating, initializing (the DbUp scripts of the portal database), owning, backing up and dropping a database,
	/// and reading the product version a database was set up by (dbo.Config). A Windows-account connection runs
	/// inside the impersonation context of its credentials.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ISqlServerConnectionManager) })]
	public class SqlServerConnectionManager : ISqlServerConnectionManager
	{
		/// <summary>The oldest SQL Server the product's databases are supported on (SQL Server 2016, as for the warehouse).</summary>
		private const int MinimumMajorVersion = 13;

		private readonly IImpersonationContextFactory _impersonationContextFactory;
		private readonly ILogger _logger;

		public SqlServerConnectionManager(IImpersonationContextFactory impersonationContextFactory, ILogger logger)
		{
			_impersonationContextFactory = impersonationContextFactory;
			_logger = logger;
		}

		public bool IsSupportedServerVersion(SqlServerConnectionInfo connectionInfo) =>
			Run(connectionInfo, "master", connection =>
			{
				// ProductVersion reads like 13.0.5026.0, for which Version.Parse gives Major 13
				// and the check passes. A value of 12.0.6024.0 gives 12 and fails.
				var version = Version.Parse((string)Scalar(connection, "SELECT CAST(SERVERPROPERTY('ProductVersion') AS NVARCHAR(128))"));
				return version.Major >= MinimumMajorVersion;
			});

		public ConnectionResult CanConnect(SqlServerConnectionInfo connectionInfo)
		{
			try
			{
				// Only opening the connection and a trivial query are tested. Exception types
				// other than the three caught below reach the caller.
				Run(connectionInfo, "master", connection => Scalar(connection, "SELECT 1"));
				return ConnectionResult.Success;
			}
			catch (Exception exception) when (exception is SqlException || exception is InvalidOperationException || exception is UnauthorizedAccessException)
			{
				return ConnectionResult.Fail(exception.Message);
			}
		}

		public DatabaseCreationResult CanCreateDatabase(SqlServerConnectionInfo connectionInfo)
		{
			try
			{
				// HAS_PERMS_BY_NAME with no securable checks the server-level permission and
				// returns 1 when the login holds it.
				var canCreate = Run(connectionInfo, "master", connection =>
					(int)Scalar(connection, "SELECT HAS_PERMS_BY_NAME(NULL, NULL, 'CREATE ANY DATABASE')") == 1);
				return canCreate
					? DatabaseCreationResult.Success
					: DatabaseCreationResult.Fail("CREATE DATABASE permission denied in database 'master'.", DatabaseCreationErrorCode.PermissionDeniedOnObject);
			}
			catch (SqlException exception)
			{
				// SQL error numbers that are members of DatabaseCreationErrorCode are passed on as
				// that code. Any other number gives the enum's default value.
				return Enum.IsDefined(typeof(DatabaseCreationErrorCode), exception.Number)
					? DatabaseCreationResult.Fail(exception.Message, (DatabaseCreationErrorCode)exception.Number)
					: DatabaseCreationResult.Fail(exception.Message, default);
			}
		}

		// The connection string is built again: an open connection's string no longer holds the SQL login's password.
		public void InitializeDatabase(SqlDatabaseConnectionInfo connectionInfo)
		{
			// The impersonation scope covers the whole DbUp run, which opens its own connections
			// from the rebuilt string.
			using (_impersonationContextFactory.Create(connectionInfo.ServerConnectionInfo))
				Upgrade(ConnectionString(connectionInfo.ServerConnectionInfo, connectionInfo.DatabaseName));
		}

		public void InitializeDatabase(DatabaseConfiguration databaseConfiguration) => Upgrade(databaseConfiguration.DbConnectionString);

		// CREATE DATABASE takes no parameter for the name, so the name is bracket-quoted into
		// dynamic SQL, with any ] inside it doubled.
		public void CreateDatabase(SqlDatabaseConnectionInfo connectionInfo) =>
			Execute(connectionInfo.ServerConnectionInfo, "master", "DECLARE @sql NVARCHAR(MAX) = N'CREATE DATABASE ' + QUOTENAME(@name); EXEC (@sql)",
				("@name", connectionInfo.DatabaseName));

		public void SetDatabaseOwnerToWindowsUser(string loginName, SqlDatabaseConnectionInfo connectionInfo) =>
			Execute(connectionInfo.ServerConnectionInfo, "master",
				"IF SUSER_ID(@login) IS NULL BEGIN DECLARE @create NVARCHAR(MAX) = N'CREATE LOGIN ' + QUOTENAME(@login) + N' FROM WINDOWS'; EXEC (@create) END; " +
				"DECLARE @sql NVARCHAR(MAX) = N'ALTER AUTHORIZATION ON DATABASE::' + QUOTENAME(@name) + N' TO ' + QUOTENAME(@login); EXEC (@sql)",
				("@login", loginName), ("@name", connectionInfo.DatabaseName));

		// QUOTENAME with a single quote as the delimiter turns the password into a string literal
		// and doubles any quote inside it.
		public void SetDatabaseOwnerToSqlUser(string loginName, string password, SqlDatabaseConnectionInfo connectionInfo) =>
			Execute(connectionInfo.ServerConnectionInfo, "master",
				"IF SUSER_ID(@login) IS NULL BEGIN DECLARE @create NVARCHAR(MAX) = N'CREATE LOGIN ' + QUOTENAME(@login) + N' WITH PASSWORD = ' + QUOTENAME(@password, ''''); EXEC (@create) END; " +
				"DECLARE @sql NVARCHAR(MAX) = N'ALTER AUTHORIZATION ON DATABASE::' + QUOTENAME(@name) + N' TO ' + QUOTENAME(@login); EXEC (@sql)",
				("@login", loginName), ("@password", password), ("@name", connectionInfo.DatabaseName));

		// The file is named after the database, followed by an underscore, the server's local time
		// as yyyyMMddHHmmss, and .bak. REPLACE doubles single quotes, so a name containing a quote
		// stays inside the literal. COPY_ONLY keeps this backup out of the regular backup
		// sequence.
		public void BackupDatabase(SqlDatabaseConnectionInfo connectionInfo) =>
			Execute(connectionInfo.ServerConnectionInfo, "master",
				"DECLARE @sql NVARCHAR(MAX) = N'BACKUP DATABASE ' + QUOTENAME(@name) + N' TO DISK = N''' + REPLACE(@name + N'_' + FORMAT(GETDATE(), 'yyyyMMddHHmmss') + N'.bak', N'''', N'''''') + N''' WITH COPY_ONLY'; EXEC (@sql)",
				("@name", connectionInfo.DatabaseName));

		// DB_ID returns NULL for an unknown name; that arrives as DBNull and gives false.
		public bool DatabaseExists(SqlDatabaseConnectionInfo connectionInfo) =>
			Run(connectionInfo.ServerConnectionInfo, "master", connection =>
				Scalar(connection, "SELECT DB_ID(@name)", ("@name", connectionInfo.DatabaseName)) is not DBNull);

		public bool CanUseDatabase(SqlDatabaseConnectionInfo connectionInfo)
		{
			try
			{
				// Connects to the database itself. The four 0/1 results are combined with bitwise
				// AND, so any missing permission gives false: 1 & 1 & 0 & 1 = 0.
				return Run(connectionInfo.ServerConnectionInfo, connectionInfo.DatabaseName, connection =>
					(int)Scalar(connection, "SELECT HAS_PERMS_BY_NAME(DB_NAME(), 'DATABASE', 'SELECT') & HAS_PERMS_BY_NAME(DB_NAME(), 'DATABASE', 'INSERT') & " +
						"HAS_PERMS_BY_NAME(DB_NAME(), 'DATABASE', 'UPDATE') & HAS_PERMS_BY_NAME(DB_NAME(), 'DATABASE', 'DELETE')") == 1);
			}
			catch (Exception exception) when (exception is SqlException || exception is InvalidOperationException || exception is UnauthorizedAccessException)
			{
				_logger.Warning(exception, "Database {DatabaseName} on {Server} can't be used", connectionInfo.DatabaseName, connectionInfo.ServerConnectionInfo?.Server);
				return false;
			}
		}

		// Does nothing for a missing database. Otherwise SINGLE_USER WITH ROLLBACK IMMEDIATE first
		// rolls back and disconnects other sessions, because DROP DATABASE fails while the
		// database is in use.
		public void DropDatabase(SqlDatabaseConnectionInfo connectionInfo) =>
			Execute(connectionInfo.ServerConnectionInfo, "master",
				"IF DB_ID(@name) IS NOT NULL BEGIN DECLARE @sql NVARCHAR(MAX) = N'ALTER DATABASE ' + QUOTENAME(@name) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE ' + QUOTENAME(@name); EXEC (@sql) END",
				("@name", connectionInfo.DatabaseName));

		public IEnumerable<SqlDatabaseInfo> GetDatabasesInfo(SqlServerConnectionInfo connectionInfo) =>
			Run(connectionInfo, "master", connection =>
			{
				var names = new List<string>();
				// Database ids 1 to 4 are SQL Server's system databases. HAS_DBACCESS keeps only
				// the databases the login can enter.
				using (var command = new SqlCommand("SELECT [name] FROM sys.databases WHERE [database_id] > 4 AND HAS_DBACCESS([name]) = 1", connection))
				using (var reader = command.ExecuteReader())
				{
					// All names are read and the reader is closed before DatabaseInfo runs,
					// because the one connection cannot run a new command while a reader is still
					// open on it.
					while (reader.Read())
					{
						names.Add(reader.GetString(0));
					}
				}
				return names.Select(name => DatabaseInfo(connection, name)).ToList();
			});

		public SqlDatabaseInfo GetDatabaseInfo(SqlDatabaseConnectionInfo connectionInfo) =>
			Run(connectionInfo.ServerConnectionInfo, "master", connection => DatabaseInfo(connection, connectionInfo.DatabaseName));

		public bool IsAzureSqlServer(SqlServerConnectionInfo connectionInfo) =>
			Run(connectionInfo, "master", connection => (int)Scalar(connection, "SELECT CAST(SERVERPROPERTY('EngineEdition') AS INT)") == 5);

		/// <summary>The versions stored in the database's dbo.Config ("ProductInformationalVersion", "ProductVersion"); null for a database the product didn't set up.</summary>
		private static SqlDatabaseInfo DatabaseInfo(SqlConnection connection, string name)
		{
			string marketingVersion = null, productVersion = null;
			// The query is dynamic SQL because the database is named in a three-part name.
			// OBJECT_ID first checks that dbo.Config exists there, so a database without it
			// returns no rows and both versions stay null. The name is quote-doubled again where
			// it sits inside the OBJECT_ID string literal.
			using (var command = new SqlCommand(
				"DECLARE @sql NVARCHAR(MAX) = N'IF OBJECT_ID(N''' + REPLACE(QUOTENAME(@name), '''', '''''') + N'.dbo.Config'') IS NOT NULL " +
				"SELECT [ConfigKey], [ConfigValue] FROM ' + QUOTENAME(@name) + N'.dbo.Config WHERE [ConfigKey] IN (N''ProductInformationalVersion'', N''ProductVersion'')'; " +
				"EXEC (@sql)", connection))
			{
				command.Parameters.AddWithValue("@name", name);
				using var reader = command.ExecuteReader();
				while (reader.Read())
				{
					// The IN filter lets only two keys through, so any row that is not
					// ProductVersion is ProductInformationalVersion. A NULL value gives null.
					if (reader.GetString(0) == "ProductVersion")
						productVersion = reader.IsDBNull(1) ? null : reader.GetString(1);
					else
						marketingVersion = reader.IsDBNull(1) ? null : reader.GetString(1);
				}
			}
			return new SqlDatabaseInfo(name, marketingVersion, productVersion);
		}

		private void Upgrade(string connectionString)
		{
			// DbUp runs the upgrade scripts not yet recorded for the database and logs through the
			// Serilog logger.
			var result = DeployChanges.To
				.SqlDatabase(connectionString)
				.WithScripts(new UpgradeScriptsProvider())
				.LogTo(new DbUpLogger(_logger))
				.Build()
				.PerformUpgrade();
			if (!result.Successful)
			{
				throw new PersistenceException("Initializing the portal database failed at script " + result.ErrorScript?.Name + ": " + result.Error?.Message);
			}
		}

		private void Execute(SqlServerConnectionInfo connectionInfo, string database, string sql, params (string Name, object Value)[] parameters) =>
			Run(connectionInfo, database, connection =>
			{
				// A timeout of 0 means no limit, so long creates, backups and drops are not cut
				// off.
				using var command = new SqlCommand(sql, connection) { CommandTimeout = 0 };
				foreach (var (parameterName, value) in parameters)
				{
					// A null value becomes DBNull, because ADO.NET treats a parameter whose Value
					// is null as not supplied.
					command.Parameters.AddWithValue(parameterName, value ?? DBNull.Value);
				}
				return command.ExecuteNonQuery();
			});

		private static object Scalar(SqlConnection connection, string sql, params (string Name, object Value)[] parameters)
		{
			using var command = new SqlCommand(sql, connection);
			foreach (var (parameterName, value) in parameters)
			{
				command.Parameters.AddWithValue(parameterName, value ?? DBNull.Value);
			}
			return command.ExecuteScalar();
		}

		private T Run<T>(SqlServerConnectionInfo connectionInfo, string database, Func<SqlConnection, T> work)
		{
			// The impersonation scope is entered before the connection opens, so integrated
			// authentication uses the impersonated identity. The scope ends only after the
			// connection is disposed.
			using (_impersonationContextFactory.Create(connectionInfo))
			using (var connection = new SqlConnection(ConnectionString(connectionInfo, database)))
			{
				connection.Open();
				return work(connection);
			}
		}

		private static string ConnectionString(SqlServerConnectionInfo connectionInfo, string database)
		{
			// Every authentication method other than SqlUser uses integrated security. Only
			// SqlUser adds a user id and password, and a null password is sent as empty.
			var builder = new SqlConnectionStringBuilder
			{
				DataSource = connectionInfo.Server,
				InitialCatalog = database,
				IntegratedSecurity = connectionInfo.ConnectionAuthenticationMethod != ConnectionAuthenticationMethod.SqlUser
			};
			if (connectionInfo.ConnectionAuthenticationMethod == ConnectionAuthenticationMethod.SqlUser)
			{
				builder.UserID = connectionInfo.UserName;
				builder.Password = connectionInfo.Password ?? string.Empty;
			}
			return builder.ConnectionString;
		}
	}
}
