/*
 * Pairs server connection details with the database name to use.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
	public record MsSqlServerConnectionInfo(MsSqlServerServerConnectionInfo ServerConnectionInfo, string Database);
}
