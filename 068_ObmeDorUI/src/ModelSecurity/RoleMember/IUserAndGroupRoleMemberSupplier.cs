namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// The supplier searching portal users and groups together with Active Directory's
    /// (UserAndGroupRoleMemberSupplier); RoleMemberSupplierProvider takes it by this type.
    /// </summary>
    public interface IUserAndGroupRoleMemberSupplier : IRoleMemberSupplier
    {
    }
}
