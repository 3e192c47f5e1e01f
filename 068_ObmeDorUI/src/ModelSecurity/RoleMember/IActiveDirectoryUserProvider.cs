using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// Role-member provider of Active Directory users (ActiveDirectoryUserProvider); UserAndGroupRoleMemberSupplier takes it by this type.
    /// </summary>
    public interface IActiveDirectoryUserProvider : IRoleMemberProvider
    {
    }
}
