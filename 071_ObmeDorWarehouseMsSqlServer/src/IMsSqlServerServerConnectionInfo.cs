/*
 * Read-only server address, credentials and authentication mode with no database chosen; the other
 * connection-info interfaces extend it.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerServerConnectionInfo
    {
        string Server { get; }
        string UserName { get; }
        string Password { get; }
        DatabaseAuthentication Authentication { get; }
    }
}
