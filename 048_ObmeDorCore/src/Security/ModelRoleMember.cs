using System;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// A user or group given a model role: its name and friendly name, what kind of member it is
    /// and the security provider that resolves it to users.
    /// </summary>
    public record ModelRoleMember(Guid Id, string Name, string FriendlyName, string MemberType, ProviderId Provider)
    {
        /// <summary>
        /// A new member, with a fresh id.
        /// </summary>
        public ModelRoleMember(string name, string friendlyName, string memberType, ProviderId provider)
            : this(Guid.NewGuid(), name, friendlyName, memberType, provider)
        {
        }
    }
}
