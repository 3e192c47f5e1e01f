using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// Rebuilds table dbo.ResourceHistory of the connected database in one transaction (after a compression change that
	/// went wrong), keeping the compression the table has; a failure is logged and rolled back, and reported as false.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IResourceHistoryCreator) })]
	public class ResourceHistoryCreator : IResourceHistoryCreator
	{
		private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
		private readonly ILogger _logger;

		public ResourceHistoryCreator(IDatabaseConfigurationStore databaseConfigurationStore, ILogger logger)
		{
			_databaseConfigurationStore = databaseConfigurationStore;
			_logger = logger;
		}

		public bool Recreate()
		{
			var configuration = _databaseConfigurationStore.DatabaseConfiguration ?? throw new DatabaseNotConfiguredException();
			using var connection = new SqlConnection(configuration.DbConnectionString);
			connection.Open();
			using var transaction = connection.BeginTransaction();
			try
			{
				using var command = new SqlCommand("ALTER TABLE [dbo].[ResourceHistory] REBUILD", connection, transaction)
				{
					CommandTimeout = 0
				};
				command.ExecuteNonQuery();
				transaction.Commit();
				return true;
			}
			catch (SqlException exception)
			{
				_logger.Error(exception, "Recreating the resource history failed");
				transaction.Rollback();
				return false;
			}
		}
	}
}
