namespace GarmeFen.Core.Security;

/// <summary>
/// The provider SecurityPrincipal.FromProvider reads; the portal sets it from the container at start.
/// </summary>
public static class SecurityPrincipalProvider
{
	public static ISecurityPrincipalProvider Instance { get; set; }
}
