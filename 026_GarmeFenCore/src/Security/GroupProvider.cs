namespace GarmeFen.Core.Security;

/// <summary>
/// The group provider the static group lookups use; the portal sets it from the container at start.
/// </summary>
public static class GroupProvider
{
	public static IGroupProvider Instance { get; set; }
}
