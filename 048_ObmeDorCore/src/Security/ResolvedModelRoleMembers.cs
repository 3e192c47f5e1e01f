using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// A role's members as last resolved to users.
    /// </summary>
    public record ResolvedModelRoleMembers(IReadOnlyList<ResolvedModelRoleMember> ResolvedMembers);

    /// <summary>
    /// One member and the users it resolved to; CanResolve is false when its provider gave nothing.
    /// </summary>
    public record ResolvedModelRoleMember(ModelRoleMember Member, IReadOnlyList<IMemberUserResolutionResult> ResolutionResult, bool CanResolve);

    /// <summary>
    /// A user a role grants access to, as the cube and warehouse security are generated for it.
    /// </summary>
    public record RoleUser(string Sid, string UserName, string Email);
}
