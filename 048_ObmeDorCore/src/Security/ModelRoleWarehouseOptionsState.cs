/*
 * Mutable options state. Default builds a new instance with a new SQL user state on every read, so
 * callers never share one.
 */
namespace ObmeDor.Core.Security;

public partial class ModelRoleWarehouseOptionsState : IModelRoleWarehouseOptionsState
{
    public IModelRoleSqlUserState SqlUser { get; }
    public bool CreateAdUsers { get; set; }

    public static IModelRoleWarehouseOptionsState Default =>
        new ModelRoleWarehouseOptionsState(new ModelRoleSqlUserState(), true);
}
