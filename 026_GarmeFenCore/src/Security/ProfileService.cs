namespace GarmeFen.Core.Security;

/// <summary>
/// The profile service the static profile members use; the portal sets it from the container at start.
/// </summary>
public static class ProfileService
{
	public static IProfileService Static { get; set; }
}
