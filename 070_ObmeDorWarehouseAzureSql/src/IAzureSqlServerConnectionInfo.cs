/*
 * Read-only server-level connection details with no database name, so settings for several
 * databases can wrap one instance.
 */
using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
	public interface IAzureSqlServerConnectionInfo
	{
		string Server { get; }

		string UserName { get; }

		string Password { get; }

		AzureSqlAuthentication Authentication { get; }

		AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; }

		string ElasticPoolName { get; }
	}
}
