namespace GarmeFen.Core.Security;

/// <summary>
/// The profile cache the security principals read their profiles through; the portal sets it from the container at start.
/// </summary>
public static class SecurityPrincipalProfileCache
{
	public static ISecurityPrincipalProfileCache Static { get; set; }
}
