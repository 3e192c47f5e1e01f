namespace GarmeFen.Core.Security;

/// <summary>
/// The policy access the static policy lookups use; the portal sets it from the container at start.
/// </summary>
public static class PolicyAccess
{
	public static IPolicyAccess Instance { get; set; }
}
