/*
 * Pairs a shared server connection description with one database name to satisfy
 * IAzureSqlSettings. Each server-level property reads through to the wrapped connection info on
 * every access, so later changes there show up here; only Database is fixed at construction.
 */
using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
	public class AzureSqlWarehouseSettings : IAzureSqlSettings
	{
		private IAzureSqlServerConnectionInfo connectionInfo;

		public AzureSqlWarehouseSettings(IAzureSqlServerConnectionInfo connectionInfo, string database)
		{
			// The argument is stored without a null check, so a null connection info only throws
			// when a server property is first read.
			this.connectionInfo = connectionInfo;
			Database = database;
		}

		public string Server { get { return connectionInfo.Server; } }

		public string UserName { get { return connectionInfo.UserName; } }

		public string Password { get { return connectionInfo.Password; } }

		public AzureSqlAuthentication Authentication { get { return connectionInfo.Authentication; } }

		public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get { return connectionInfo.AzureSqlWarehouseDatabaseType; } }

		public string ElasticPoolName { get { return connectionInfo.ElasticPoolName; } }

		public string Database { get; }
	}
}
