/*
 * Runs warehouse commands against one named SQL Server database. Server-level work goes to the
 * injected server command executor: create, drop, rename, existence check, version and
 * diagnostics. Database-level SQL runs through the base class helpers ExecuteNonQuery,
 * ExecuteScalar and DatabaseExecutor. Creating or dropping the database is followed by
 * RefreshConnections. SQL users are created or renamed for Windows users by matching on their SID.
 * Disposal disposes the base first, then the server executor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Primitives;
using Serilog;
using GarmeFen.Core;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
	/// <summary>
	/// Adds the database name and server executor to the base class; every database-scoped override
	/// targets _warehouseDatabaseName.
	/// </summary>
	internal class MsSqlServerWarehouseCommandExecutor : MsSqlServerWarehouseCommandExecutorBase
	{
		private readonly WarehouseDatabaseName _warehouseDatabaseName;
		private readonly IMsSqlServerServerCommandExecutor _serverCommandExecutor;
		private readonly IWarehouseTableService _warehouseTableService;

		public MsSqlServerWarehouseCommandExecutor(WarehouseDatabaseName warehouseDatabaseName, int bulkCopySize, IWarehouseSchemaInfo schemaInfo,
			IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator, Guid ownerId, IMsSqlServerSchemaDataTypeConverter schemaDataTypeConverter,
			IMsSqlServerServerCommandExecutor serverCommandExecutor, Upgraders.ICompositeWarehouseUpgrader upgrader, ISqlServerCollationParser collationParser,
			IDatabaseQueryExecutor databaseQueryExecutor, IWarehouseTableService warehouseTableService, IWarehouseHistoryService historyService,
			IWarehouseIndexService indexService, IMsSqlBulkCopier bulkCopier, SqlCommonModifySqlGenerator modifySqlGenerator,
			ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.IRestResultTableIdProvider restResultTableIdProvider, WarehouseIdentifier warehouseIdentifier)
			: base(bulkCopySize, schemaInfo, dataTypeNameGenerator, ownerId, schemaDataTypeConverter, upgrader, collationParser, databaseQueryExecutor,
				warehouseTableService, historyService, indexService, bulkCopier, modifySqlGenerator, restResultTableIdProvider, warehouseIdentifier)
		{
			_serverCommandExecutor = serverCommandExecutor;
			_warehouseDatabaseName = warehouseDatabaseName;
			_warehouseTableService = warehouseTableService;
		}

		/// <summary>
		/// Drops unconditionally, then refreshes pooled connections so none still points at the
		/// dropped database.
		/// </summary>
		protected override void DropDatabaseIfRequired()
		{
			_serverCommandExecutor.DropDatabase(_warehouseDatabaseName.Value);
			RefreshConnections();
		}

		protected override void RenameExistingDatabase(string newName)
		{
			_serverCommandExecutor.RenameDatabase(_warehouseDatabaseName, newName);
		}

		protected override bool DatabaseExists(CancellationToken cancellationToken)
		{
			return _serverCommandExecutor.DatabaseExists(_warehouseDatabaseName.Value, cancellationToken);
		}

		protected override string GetDatabaseCollation(CancellationToken cancellationToken)
		{
			return GetDatabaseCollation(_warehouseDatabaseName.Value, cancellationToken);
		}

		/// <summary>
		/// Joins the creation script and a USE statement with GO batch separators, giving a script
		/// that can be run by hand.
		/// </summary>
		public override string GetWarehouseInitializationScript(Collation collation)
		{
			return GetAdminScripts(collation).Join(Environment.NewLine + "GO" + Environment.NewLine);
		}

		/// <summary>
		/// Native SQL users go to CreateNativeSqlUser; Azure users get no SQL user and yield None.
		/// </summary>
		public override Maybe<SqlUserName> CreateOrUpdateUser(IUser user, CancellationToken cancellationToken)
		{
			return user.Match(
				sqlUser => CreateNativeSqlUser(sqlUser, cancellationToken),
				windowsUser =>
				{
					// Backslashes become underscores, so "DOMAIN\\alice" gives
					// "PelvazoUser_DOMAIN_alice"; the result is cut to 128 characters, the sysname
					// limit.
					SqlUserName sqlUserName = new SqlUserName(("PelvazoUser_" + windowsUser.UserName.Replace('\\', '_')).Truncate(128));
					var sidBytes = GetSidBytes(windowsUser.Sid);
					// Skips a Windows user whose SID already owns a schema and returns None; that
					// principal is left unrenamed.
					if (SchemaUserExists(sidBytes, cancellationToken))
					{
						Log.Logger.Information("Not creating SQL user for {UserName} as they are already in the database as a schema principal", windowsUser.UserName);
						return Maybe.None<SqlUserName>();
					}

					// If a principal with this SID exists it is renamed to the generated name
					// through dynamic SQL, with QUOTENAME on both names. Otherwise a new user is
					// created for the Windows login. The name is bound both as an identifier and
					// as a string because the rename builds its statement from a string.
					ISqlQuery query = SqlQueryBuilder.Create(@"
IF EXISTS (
    SELECT * FROM [sys].[database_principals] p
    WHERE p.sid = @sid
)
    BEGIN
        DECLARE @existing_user nvarchar(128)

        SELECT @existing_user = (
            SELECT TOP 1 p.name FROM [sys].[database_principals] p
            WHERE p.sid = @sid
        )

        DECLARE @renameUserQuery nvarchar(MAX)
        SET @renameUserQuery = ('ALTER USER ' + QUOTENAME(@existing_user) + ' WITH NAME = ' + QUOTENAME(@usernamestring))

        EXEC sp_executesql @renameUserQuery
    END
ELSE 
    BEGIN
        CREATE USER @username FOR LOGIN @loginname
    END")
						.WithIdentifier("username", sqlUserName.Value)
						.WithStringParameter("usernamestring", sqlUserName.Value, 4000)
						.WithIdentifier("loginname", windowsUser.UserName)
						.WithBinaryParameter("sid", sidBytes)
						.Build();

					ExecuteNonQuery(query, cancellationToken);

					return sqlUserName;
				}, azureUser => Maybe.None<SqlUserName>());
		}

		/// <summary>
		/// Copies the SID into a buffer sized to its BinaryLength, giving the varbinary form that
		/// sys.database_principals.sid stores.
		/// </summary>
		private static byte[] GetSidBytes(SecurityIdentifier securityIdentifier)
		{
			byte[] sidBytes = new byte[securityIdentifier.BinaryLength];
			securityIdentifier.GetBinaryForm(sidBytes, 0);
			return sidBytes;
		}

		private bool SchemaUserExists(byte[] sidBytes, CancellationToken cancellationToken)
		{
			var query = SqlQueryBuilder.Create(@"SELECT COUNT(*) FROM [sys].[database_principals] p
                JOIN [sys].[schemas] s ON s.principal_id = p.principal_id
                WHERE p.sid = @sid")
				.WithBinaryParameter("sid", sidBytes)
				.Build();

			// COUNT(*) returns an int, so the unboxing cast matches the scalar's type.
			return (int) ExecuteScalar(query, cancellationToken) > 0;
		}

		/// <summary>
		/// Lazily yields the creation script and then USE of the new database, in the order they
		/// must run.
		/// </summary>
		private IEnumerable<string> GetAdminScripts(Collation collation)
		{
			yield return _serverCommandExecutor.GetDatabaseCreationScript(_warehouseDatabaseName.Value, collation);
			yield return $"USE [{_warehouseDatabaseName.Value}]";
		}

		/// <summary>
		/// Refreshes connections after creation so pooled connections reflect the new database.
		/// </summary>
		protected override void CreateDatabase(Collation collation)
		{
			_serverCommandExecutor.CreateDatabase(_warehouseDatabaseName.Value, collation);
			RefreshConnections();
		}

		protected override bool ExtensionsAreDeployed(CancellationToken cancellationToken)
		{
			return AreTimeZoneFunctionsDeployed(cancellationToken);
		}

		public string GetServerVersion(CancellationToken cancellationToken)
		{
			return _serverCommandExecutor.GetSqlServerVersion(cancellationToken).ToString();
		}

		protected override void CreateExtensionObjects(Serilog.ILogger logger)
		{
			foreach (string script in GetExtensionDeploymentScripts())
			{
				ExecuteNonQuery(script, logger, CancellationToken.None);
			}
		}

		private static IEnumerable<string> GetExtensionDeploymentScripts()
		{
			return GetTimeZoneFunctionDeploymentScripts().Select(s => s.Script);
		}

		public override bool TableExists(ITableId table, CancellationToken cancellationToken)
		{
			return _warehouseTableService.TableExists(table, cancellationToken);
		}

		public override string RetrieveDiagnosticInformation(CancellationToken cancellationToken)
		{
			return _serverCommandExecutor.RetrieveDiagnosticInformation(_warehouseDatabaseName.Value, cancellationToken);
		}

		/// <summary>
		/// sys.master_files.size counts 8 KB pages, so the sum is multiplied by 8 to give
		/// kilobytes. For example, 1,000 pages give 8,000 KB. The sum covers every file of the
		/// current database.
		/// </summary>
		public override SizeInKilobytes GetStorageLimit(ILogger logger, CancellationToken cancellationToken)
		{
			string getSizeQuery = @"SELECT SUM(CAST(size as BIGINT)) * 8
    FROM        sys.databases
    JOIN        sys.master_files
    ON          sys.databases.database_id = sys.master_files.database_id
    WHERE		sys.databases.name = DB_NAME()
    GROUP BY    sys.databases.name";

			var databaseSizeInKb = DatabaseExecutor.ExecuteScalar<long>(getSizeQuery, logger, cancellationToken);

			return new SizeInKilobytes(databaseSizeInKb);
		}

		public override void ShrinkDatabase(int targetFreeSpacePercent, bool compactData, ILogger logger, CancellationToken cancellationToken)
		{
			logger
				.ForContext("TargetFreeSpacePercent", targetFreeSpacePercent)
				.ForContext("CompactData", compactData)
				.Debug("Shrinking database");

			var version = _serverCommandExecutor.GetSqlServerVersion(cancellationToken);

			// Quotes the database name with the query generator, cast to its identifier-generating
			// interface.
			var databaseIdentifier = ((IIdentifierSqlGenerator)SqlQueryGenerator).GenerateSql(_warehouseDatabaseName.Value);

			// The final flag tells the generator whether the server is SQL Server 2022 or later.
			string script = GenerateShrinkDatabaseSql(databaseIdentifier, targetFreeSpacePercent, compactData, version >= MsSqlServerVersions.SqlServer2022);

			ExecuteNonQuery(script, logger, cancellationToken);
		}

		/// <summary>
		/// The flag makes repeated Dispose calls no-ops, so the server executor is disposed once.
		/// </summary>
		public override void Dispose()
		{
			if (_isDisposed)
				return;
			_isDisposed = true;

			base.Dispose();

			_serverCommandExecutor.Dispose();
		}

		private bool _isDisposed;
	}
}
