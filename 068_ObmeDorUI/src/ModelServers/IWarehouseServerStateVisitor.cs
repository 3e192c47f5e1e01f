/*
 * Visitor interfaces over four kinds of warehouse server state, with one Visit overload per kind.
 * The first acts only through side effects. The generic one returns T and is covariant in it, so a
 * visitor of a derived result type fits where a base result type is expected.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface IWarehouseServerStateVisitor
    {
        void Visit(IMsSqlServerWarehouseServerState warehouseServer);
        void Visit(IProvisionedAzureSqlWarehouseServerState warehouseServer);
        void Visit(IProvisionedMsSqlServerWarehouseServerState warehouseServer);
        void Visit(IByoAzureSqlWarehouseServerState warehouseServer);
    }

    public interface IWarehouseServerStateVisitor<out T>
    {
        T Visit(IMsSqlServerWarehouseServerState warehouseServer);
        T Visit(IProvisionedAzureSqlWarehouseServerState warehouseServer);
        T Visit(IProvisionedMsSqlServerWarehouseServerState warehouseServer);
        T Visit(IByoAzureSqlWarehouseServerState warehouseServer);
    }
}
