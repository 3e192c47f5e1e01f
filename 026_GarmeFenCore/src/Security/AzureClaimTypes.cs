#nullable enable

namespace GarmeFen.Core.Security;

/// <summary>
/// Additional 'AzureClaimTypes' not recognized by JwtSecurityTokenHandler by default (that exist in Microsoft.IdentityModel.Tokens.WsFederation).
/// </summary>
public static class AzureClaimTypes
{
	/// <summary>
	/// Full URI form of the object id claim, as opposed to the short "oid".
	/// </summary>
	public const string ObjectIdentifier = "http://schemas.microsoft.com/identity/claims/objectidentifier";
}
