using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// Role-member provider of Entra ID users of a tabular model (TabularEntraIdUsersProvider); UserAndGroupRoleMemberSupplier takes it by this type.
    /// </summary>
    public interface ITabularEntraIdUsersProvider : IRoleMemberProvider
    {
    }
}
