namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// A right a warehouse role is granted; the permission kinds are the classes in RolePermission.cs (dispatch with Match).
    /// </summary>
    public interface IRolePermission
    {
    }
}
