namespace GarmeFen.Core.Security;

/// <summary>
/// Types of claims used in EntraId tokens.
/// See: https://learn.microsoft.com/en-us/entra/identity-platform/id-token-claims-reference
/// </summary>
public static class EntraIdSsoTokenClaimTypes
{
	/// <summary>
	/// The 'oid'/'http://schemas.microsoft.com/identity/claims/objectidentifier'
	/// claim type contains Object Identifier - the immutable identifier for the
	/// requestor, which is the verified identity of the user or service
	/// principal. This ID uniquely identifies the user or service principal
	/// across applications.
	/// </summary>
	public const string ObjectIdentifier = "oid";

	/// <summary>
	/// Identifies the intended audience of the token. In ID tokens, the audience
	/// is your app's Application ID, assigned to your app in the Azure portal.
	/// Your app should validate this value, and reject the token if the value
	/// does not match.
	/// </summary>
	public const string AudienceIdentifier = "aud";
}
