/*
 * Adds a settable ExternalServer name to the inherited read-only server connection details.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerProvisionedServerConnectionInfo : IMsSqlServerServerConnectionInfo
    {
        string ExternalServer { get; set; }
    }
}
