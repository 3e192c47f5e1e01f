/*
 * One role-member search hit, giving a name, a friendly display name, a member type, and the
 * provider and virtual provider it came from.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IModelSecuritySearchResult
    {
        string Name { get; }
        
        string FriendlyName { get; }
        
        string MemberType { get; }
        
        ProviderId ProviderId { get; }
        
        VirtualProviderId VirtualProviderId { get; }
    }
}
