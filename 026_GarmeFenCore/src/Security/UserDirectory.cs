namespace GarmeFen.Core.Security;

/// <summary>
/// The user directory the static user lookups use; the portal sets it from the container at start.
/// </summary>
public static class UserDirectory
{
	public static IUserDirectory Instance { get; set; }
}
