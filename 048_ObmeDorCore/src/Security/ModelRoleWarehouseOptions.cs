/*
 * Live view over a mutable options state. The setters write straight through to that shared state
 * object, so other holders of it see each change.
 */
namespace ObmeDor.Core.Security;

public class ModelRoleWarehouseOptions : IModelRoleWarehouseOptions
{
    private IModelRoleWarehouseOptionsState _state;
    private IModelRoleNameProvider _nameProvider;

    public ModelRoleWarehouseOptions(IModelRoleWarehouseOptionsState state, IModelRoleNameProvider nameProvider)
    {
        _state = state;
        _nameProvider = nameProvider;
    }

    public bool CreateSqlUser
    {
        get => _state.SqlUser.ShouldCreate;
        set => _state.SqlUser.ShouldCreate = value;
    }

    /// <summary>
    /// Builds a new wrapper on every read, over the same SqlUser state object.
    /// </summary>
    public IModelRoleSqlUser SqlUser => new ModelRoleSqlUser(_state.SqlUser, _nameProvider);

    public bool CreateAdUsers
    {
        get => _state.CreateAdUsers;
        set => _state.CreateAdUsers = value;
    }
}
