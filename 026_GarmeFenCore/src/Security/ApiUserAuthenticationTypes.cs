namespace GarmeFen.Core.Security;

/// <summary>
/// Authentication types marking an ClaimsIdentity created by an Api login verified by a shared secret.
/// </summary>
public static class ApiUserAuthenticationTypes
{
	/// <summary>
	/// nameof keeps each value equal to its field name.
	/// </summary>
	public const string ApiUser = nameof(ApiUser);
	public const string SsoApiUser = nameof(SsoApiUser);
}
