using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
	/// <summary>
	/// Combines one shared server connection with a database name; every server property reads
	/// through on each access, so changes in the connection info show up here.
	/// </summary>
	public class AzureSqlWarehouseSettings : IAzureSqlSettings
	{
		private IAzureSqlServerConnectionInfo bi;

		public AzureSqlWarehouseSettings(IAzureSqlServerConnectionInfo connectionInfo, string database)
		{
			// Not null-checked, so a null connection info fails only when a server property is
			// read.
			this.bi = connectionInfo;
			Database = database;
		}

		public string Server { get { return bi.Server; } }

		public string UserName { get { return bi.UserName; } }

		public string Password { get { return bi.Password; } }

		public AzureSqlAuthentication Authentication { get { return bi.Authentication; } }

		public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get { return bi.AzureSqlWarehouseDatabaseType; } }

		public string ElasticPoolName { get { return bi.ElasticPoolName; } }

		public string Database { get; }
	}
}
