/*
 * Drives admin database setup through a SQL Server connection manager: it lists databases,
 * validates a chosen connection, creates and initializes the database, and saves the resulting
 * configuration. GetDatabasesInfo and TestConnection catch every exception and return Warning
 * results, while saving and initialization throw. Elevated connection info is used for server
 * checks and creation, and plain connection info is used when saving. SaveConnection broadcasts
 * and cancels background work only when a configuration already exists, then applies the new one
 * locally.
 */
namespace GarmeFen.Portal.Helpers.Admin.Database
{
	using GarmeFen.Core;
	using GarmeFen.Core.BackgroundTasks;
	using GarmeFen.Core.BackgroundTasks.Queue;
	using GarmeFen.Core.Persistence;
	using GarmeFen.Core.Persistence.Sql.Configuration;
	using GarmeFen.Core.Resources.DataSources;
	using GarmeFen.Core.Settings.New;
	using GarmeFen.Portal.Models.Admin;
	using GarmeFen.Portal.Models.Admin.Database;
	using GarmeFen.Portal.Persistence;
	using Pelvazo.Cryptography;
	using Pelvazo.ServiceBus.Api;
	using Pelvazo.Text;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	public class DatabaseConnectionManager : IDatabaseConnectionManager
	{
		private readonly ISqlServerConnectionManager sqlConnectionManager;
		private readonly IDatabaseConfigurer databaseConfigurer;
		private readonly IDatabaseConfigurationStore databaseConfigurationStore;
		private readonly IServerNameChecker serverNameChecker;
		private readonly IServiceBus serviceBus;
		private readonly ISqlConnectionInfoFactory sqlConnectionInfoFactory;
		private readonly IAppPoolSqlLoginNameProvider appPoolSqlLoginNameProvider;
		private readonly IWorkBus workBus;
		private readonly IDatabaseVersionChecker databaseVersionChecker;
		private readonly IProductInformation productInformation;
		private readonly WebFarmEnabled webFarmEnabled;
		private readonly ILoopbackNameChecker loopbackNameChecker;

		public DatabaseConnectionManager(
			ISqlServerConnectionManager sqlConnectionManager,
			IDatabaseConfigurer databaseConfigurer,
			IDatabaseConfigurationStore databaseConfigurationStore,
			IServerNameChecker serverNameChecker,
			IServiceBus serviceBus,
			ISqlConnectionInfoFactory sqlConnectionInfoFactory,
			IAppPoolSqlLoginNameProvider appPoolSqlLoginNameProvider,
			IWorkBus workBus,
			IDatabaseVersionChecker databaseVersionChecker,
			IProductInformation productInformation,
			WebFarmEnabled webFarmEnabled,
			ILoopbackNameChecker loopbackNameChecker
		)
		{
			this.sqlConnectionManager = sqlConnectionManager;
			this.databaseConfigurer = databaseConfigurer;
			this.databaseConfigurationStore = databaseConfigurationStore;
			this.serverNameChecker = serverNameChecker;
			this.serviceBus = serviceBus;
			this.sqlConnectionInfoFactory = sqlConnectionInfoFactory;
			this.appPoolSqlLoginNameProvider = appPoolSqlLoginNameProvider;
			this.workBus = workBus;
			this.databaseVersionChecker = databaseVersionChecker;
			this.productInformation = productInformation;
			this.webFarmEnabled = webFarmEnabled;
			this.loopbackNameChecker = loopbackNameChecker;
		}

		#region Connection

		/// <summary>
		/// Connection failures and exceptions become Warning results instead of throwing, so
		/// callers check the status rather than catching.
		/// </summary>
		public SqlServerDatabasesResult GetDatabasesInfo(DatabaseConfig serverConnection)
		{
			try
			{
				// Only the server-level part of the elevated info is needed, because listing does
				// not target a particular database.
				var connectionInfo = sqlConnectionInfoFactory.CreateElevatedDatabaseConnectionInfo(serverConnection).ServerConnectionInfo;
				var canConnect = sqlConnectionManager.CanConnect(connectionInfo);
				return canConnect.CanConnect
					? new SqlServerDatabasesResult(DatabasesInfo(connectionInfo))
					: new SqlServerDatabasesResult(Status.Warning, InitializationText.Validation_CannotConnect.FormatWith(canConnect.FailureMessage));
			}
			catch (Exception ex)
			{
				return new SqlServerDatabasesResult(Status.Warning, InitializationText.Validation_UnknownError.FormatWith(ex.Message));
			}
		}

		/// <summary>
		/// ToList makes the server query run once here, while the connection info is in hand,
		/// rather than lazily inside the result.
		/// </summary>
		private IEnumerable<SqlDatabaseOption> DatabasesInfo(SqlServerConnectionInfo serverConnectionInfo)
		{
			return sqlConnectionManager.GetDatabasesInfo(serverConnectionInfo)
				.OrderBy(d => d.Name)
				.Select(d => new SqlDatabaseOption(d.Name, d.MarketingVersion))
				.ToList();
		}

		/// <summary>
		/// Runs the checks in order and returns the first failure as a Warning: connect, then
		/// server version, then either the creation checks or the existing-database checks, then a
		/// loopback Notice. It returns Pass only if every check succeeds. For example, with
		/// ShouldCreateDatabase set and a name that already exists, it returns
		/// DatabaseAlreadyExists without testing create permission.
		/// </summary>
		public SqlServerConnectionResult TestConnection(DatabaseConfig databaseConnection)
		{
			try
			{
				var connectionInfo = sqlConnectionInfoFactory.CreateElevatedDatabaseConnectionInfo(databaseConnection);
				var canConnect = sqlConnectionManager.CanConnect(connectionInfo.ServerConnectionInfo);
				if (!canConnect.CanConnect)
					return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_CannotConnect.FormatWith(canConnect.FailureMessage));

				// This check needs the successful connection confirmed above, so the order of
				// these checks matters.
				if (!sqlConnectionManager.IsSupportedServerVersion(connectionInfo.ServerConnectionInfo))
					return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_SQLServerVersion);

				// A new database needs a free name and a server that allows creation. Reusing a
				// database needs it to exist, to have a supported version and to be usable by the
				// login.
				if (databaseConnection.ShouldCreateDatabase)
				{
					if (sqlConnectionManager.DatabaseExists(connectionInfo))
						return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_DatabaseAlreadyExists.FormatWith(databaseConnection.DatabaseName));

					var canBeCreated = sqlConnectionManager.CanCreateDatabase(connectionInfo.ServerConnectionInfo);
					if (!canBeCreated.CanCreate)
						return new SqlServerConnectionResult(Status.Warning, ResolveSqlErrorMessage(canBeCreated));
				}
				else
				{
					if (!sqlConnectionManager.DatabaseExists(connectionInfo))
						return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_DatabaseDoesNotExist.FormatWith(databaseConnection.DatabaseName));

					var databaseInfo = sqlConnectionManager.GetDatabaseInfo(connectionInfo);
					// Too-old is checked before too-new. The message carries the minimum supported
					// version so the user sees the required target.
					if (databaseVersionChecker.DatabaseIsTooOld(databaseInfo.ProductVersion))
						return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_DatabaseTooOld.FormatWith(databaseConnection.DatabaseName, productInformation.MinimumSupportedVersion));
					if (databaseVersionChecker.DatabaseIsTooNew(databaseInfo.ProductVersion))
						return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_DatabaseTooNew.FormatWith(databaseConnection.DatabaseName));

					// Existence alone is not enough: the elevated user must also be able to use
					// the database.
					if (!sqlConnectionManager.CanUseDatabase(connectionInfo))
						return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_CannotUseDatabase.FormatWith(connectionInfo.ServerConnectionInfo.UserName));
				}

				// This is reached only after every other check passes. In a web farm a loopback
				// server name yields a Notice, which is softer than the Warning failures above.
				if (webFarmEnabled.Value && loopbackNameChecker.IsLookback(databaseConnection.ServerConfig.Server))
				{
					return new SqlServerConnectionResult(Status.Notice, InitializationText.Validation_LoopbackServerNameIsUsedForWebFarm.FormatWith(databaseConnection.ServerConfig.Server));
				}

				return SqlServerConnectionResult.Pass;
			}
			catch (Exception ex)
			{
				// Unlike GetDatabasesInfo, this path logs the exception before turning it into a
				// Warning.
				Serilog.Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
				return new SqlServerConnectionResult(Status.Warning, InitializationText.Validation_UnknownError.FormatWith(ex.Message));
			}
		}

		/// <summary>
		/// Known creation error codes map to fixed messages. Any other code falls back to a generic
		/// message that carries the server's failure text.
		/// </summary>
		private static string ResolveSqlErrorMessage(DatabaseCreationResult creationResult)
		{
			switch (creationResult.ErrorCode)
			{
				case DatabaseCreationErrorCode.PermissionDeniedOnObject:
					return InitializationText.Validation_NoPermissionToCreateDatabase;
				case DatabaseCreationErrorCode.InsufficientDiskSpace:
					return InitializationText.Validation_NotEnoughSpaceToCreateDatabase;
				default:
					return InitializationText.Validation_CannotCreateDatabase.FormatWith(creationResult.FailureMessage);
			}
		}

		/// <summary>
		/// Uses non-elevated connection info, so it checks the credentials the portal will actually
		/// run under. If they cannot use the database, it throws CouldNotConnectToDatabaseException
		/// with that user name.
		/// </summary>
		public async Task SaveConnection(DatabaseConfig databaseConfig)
		{
			SqlDatabaseConnectionInfo connectionInfo = sqlConnectionInfoFactory.CreateDatabaseConnectionInfo(databaseConfig);
			if (!sqlConnectionManager.CanUseDatabase(connectionInfo))
				throw new CouldNotConnectToDatabaseException(connectionInfo.ServerConnectionInfo.UserName);

			// For the app-pool service account no credentials are stored. Otherwise the user name
			// is stored with the password encrypted through EncryptionSettingsProvider's key
			// provider.
			DatabaseConfiguration newDatabaseConfiguration = databaseConfig.ServerConfig.ConnectAs == Pelvazo.Web.Core.Models.ConnectAsAccount.AppPoolServiceAccount
				? new DatabaseConfiguration(databaseConfig.ServerConfig.Server, databaseConfig.DatabaseName, productInformation.ProductName)
				: new DatabaseConfiguration(databaseConfig.ServerConfig.Server, databaseConfig.DatabaseName, databaseConfig.ServerConfig.UserName, new EncryptedString(EncryptionSettingsProvider.KeyProvider, databaseConfig.ServerConfig.Password), productInformation.ProductName);

			// Broadcasting and cancellation happen only when replacing an existing configuration,
			// so first-time setup skips them. The local Configure call always runs last.
			if (databaseConfigurationStore.DatabaseConfiguration != null)
			{
				serviceBus.Broadcast(new ConfigureDatabaseEvent(newDatabaseConfiguration, serverNameChecker.CurrentMachineName));
				await this.CancelBackgroundTasks();
			}
			databaseConfigurer.Configure(newDatabaseConfiguration);
		}

		/// <summary>
		/// A failure to cancel background tasks is logged and swallowed, so it never blocks the
		/// configuration change.
		/// </summary>
		private async Task CancelBackgroundTasks()
		{
			try
			{
				await this.workBus.CancelAll();
			}
			catch (Exception exc)
			{
				Serilog.Log.Warning(exc, "Unable to cancel background tasks before changing database configuration");
			}
		}

		/// <summary>
		/// Creates the database if requested, initializes it, and sets its owner when impersonation
		/// is on. On any failure, a database this call was asked to create is dropped and the
		/// original exception is rethrown.
		/// </summary>
		public void InitializeDatabase(DatabaseConfig databaseConfig)
		{
			SqlDatabaseConnectionInfo elevatedDatabaseConnectionInfo = sqlConnectionInfoFactory.CreateElevatedDatabaseConnectionInfo(databaseConfig);
			try
			{
				if (databaseConfig.ShouldCreateDatabase)
				{
					sqlConnectionManager.CreateDatabase(elevatedDatabaseConnectionInfo);
				}
				sqlConnectionManager.InitializeDatabase(elevatedDatabaseConnectionInfo);

				// The owner changes only when ElevatedCredentials.Impersonate is set. A failure
				// here arrives as CouldNotSetDatabaseOwnerException and still triggers the
				// rollback below.
				if (databaseConfig.ElevatedCredentials.Impersonate)
				{
					TrySetDatabaseOwner(databaseConfig.ServerConfig, elevatedDatabaseConnectionInfo);
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Warning(ex, "An error occurred when initializing database {DatabaseName} on server {Server}", databaseConfig.DatabaseName, databaseConfig.ServerConfig.Server);
				// Drop errors are logged and suppressed so that the rethrow reports the
				// initialization failure, not the drop failure.
				try
				{
					// The drop is attempted only when ShouldCreateDatabase is set, so this method
					// never drops a database it was told to reuse. It is also attempted when
					// CreateDatabase itself failed.
					if (databaseConfig.ShouldCreateDatabase)
					{
						sqlConnectionManager.DropDatabase(elevatedDatabaseConnectionInfo);
					}
				}
				catch (Exception ex2)
				{
					Serilog.Log.Warning(ex2, "An error occurred when dropping {DatabaseName} on server {Server}", databaseConfig.DatabaseName, databaseConfig.ServerConfig.Server);
				}
				// A bare throw keeps the original exception and its stack trace for the caller.
				throw;
			}
		}

		/// <summary>
		/// This overload takes an already stored configuration: there is no creation, owner change
		/// or rollback, only logging and a rethrow.
		/// </summary>
		public void InitializeDatabase(DatabaseConfiguration databaseConfiguration)
		{
			try
			{
				sqlConnectionManager.InitializeDatabase(databaseConfiguration);
			}
			catch (Exception ex)
			{
				Serilog.Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
				throw;
			}
		}

		private void TrySetDatabaseOwner(ServerConfig serverConfig, SqlDatabaseConnectionInfo elevatedDatabaseConnectionInfo)
		{
			try
			{
				SetDatabaseOwner(serverConfig, elevatedDatabaseConnectionInfo);
			}
			catch (Exception ex)
			{
				throw new CouldNotSetDatabaseOwnerException(ex);
			}
		}

		/// <summary>
		/// Chooses the owner by account type: the app-pool SQL login for the server, or the
		/// configured SQL user and password. A ConnectAs value matching neither case leaves the
		/// owner unchanged.
		/// </summary>
		private void SetDatabaseOwner(ServerConfig serverConfig, SqlDatabaseConnectionInfo elevatedDatabaseConnectionInfo)
		{
			switch (serverConfig.ConnectAs)
			{
				case Pelvazo.Web.Core.Models.ConnectAsAccount.AppPoolServiceAccount:
					var appPoolSqlLoginName = appPoolSqlLoginNameProvider.GetAppPoolSqlLoginName(serverConfig.Server);
					sqlConnectionManager.SetDatabaseOwnerToWindowsUser(appPoolSqlLoginName, elevatedDatabaseConnectionInfo);
					break;

				case Pelvazo.Web.Core.Models.ConnectAsAccount.SqlUser:
					sqlConnectionManager.SetDatabaseOwnerToSqlUser(serverConfig.UserName, serverConfig.Password, elevatedDatabaseConnectionInfo);
					break;
			}
		}
		#endregion
	}
}
