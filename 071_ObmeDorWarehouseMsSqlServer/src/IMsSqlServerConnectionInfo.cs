/*
 * Extends the server-level connection details with the name of one database on that server.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerConnectionInfo : IMsSqlServerServerConnectionInfo
    {
        string Database { get; }
    }
}
