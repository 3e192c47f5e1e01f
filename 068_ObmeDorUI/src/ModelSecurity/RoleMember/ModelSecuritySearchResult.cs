using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// A role member found by a provider's search, with the provider that found it and the supplier
    /// it was searched through.
    /// </summary>
    public class ModelSecuritySearchResult : IModelSecuritySearchResult
    {
        public ModelSecuritySearchResult(RoleMemberSearchResult member, ProviderId providerId, VirtualProviderId virtualProviderId)
        {
            Name = member.Name;
            FriendlyName = member.FriendlyName;
            MemberType = member.MemberType;
            ProviderId = providerId;
            VirtualProviderId = virtualProviderId;
        }

        public string Name { get; }

        public string FriendlyName { get; }

        public string MemberType { get; }

        public ProviderId ProviderId { get; }

        public VirtualProviderId VirtualProviderId { get; }
    }
}
