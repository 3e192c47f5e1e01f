namespace ObmeDor.Core.Security;

/// <summary>
/// The users an OData role resolves to: all users or a list of them (see
/// <see cref="ODataResolvedModelRoleMembers.Match{T}"/>).
/// </summary>
public interface IODataResolvedModelRoleMembers
{
}
