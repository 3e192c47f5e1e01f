using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// Role-member provider of Entra ID groups of a tabular model (TabularEntraIdGroupsProvider); UserAndGroupRoleMemberSupplier takes it by this type.
    /// </summary>
    public interface ITabularEntraIdGroupsProvider : IRoleMemberProvider
    {
    }
}
