namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The SQL Server provisioned for an organization: server, its external name, login (written from its callers:
    /// 068's ProvisionedMsSqlServerConnectionInfoProvider builds it from the organization setting as server, external
    /// server, user name, password; ConfiguredProvisionedMsSqlWarehouseServer reads Server, Username and Password).
    /// </summary>
    public record MsSqlServerProvisionedServerConnectionInfo(string Server, string ExternalServer, string Username, string Password);
}
