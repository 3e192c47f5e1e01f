/*
 * Combines a server-level connection info with a database name to implement
 * IMsSqlServerConnectionInfo. Server, credentials and authentication are read from the wrapped
 * object on every access, so they follow its current values. Only Database is fixed at
 * construction.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseSettings : IMsSqlServerConnectionInfo
    {
        private IMsSqlServerServerConnectionInfo _connectionInfo;

        public MsSqlServerWarehouseSettings(IMsSqlServerServerConnectionInfo connectionInfo, string database)
        {
            // The argument is not null-checked, so a null here fails only later, with a
            // NullReferenceException when a delegated property is read.
            _connectionInfo = connectionInfo;
            Database = database;
        }
        public string Server
        {
            get { return _connectionInfo.Server; }
        }
        public string UserName
        {
            get { return _connectionInfo.UserName; }
        }
        public string Password
        {
            get { return _connectionInfo.Password; }
        }
        public DatabaseAuthentication Authentication
        {
            get { return _connectionInfo.Authentication; }
        }
        public string Database { get; }
    }
}
