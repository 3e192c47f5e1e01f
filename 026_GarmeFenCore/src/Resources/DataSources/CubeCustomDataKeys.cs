namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Well-known custom data keys for cube queries. These keys are populated by
/// specific code before executing a cube query and can be consumed by query
/// features such as <c>GetCustomDataProperty</c>.
/// </summary>
public static class CubeCustomDataKeys
{
	/// <summary>The domain-qualified username of the current user (e.g. "CORP\jdoe").</summary>
	public const string CurrentUserName = "CurrentUserName";

	/// <summary>The display name of the current user.</summary>
	public const string CurrentUserDisplayName = "CurrentUserDisplayName";

	/// <summary>The email address of the current user.</summary>
	public const string CurrentUserEmail = "CurrentUserEmail";

	/// <summary>The security identifier (SID) of the current user.</summary>
	public const string CurrentUserSid = "CurrentUserSid";
}
