/*
 * Adds a database name to the server connection details, identifying one target database.
 */
using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
	public interface IAzureSqlSettings : IAzureSqlServerConnectionInfo
	{
		string Database { get; }
	}
}
