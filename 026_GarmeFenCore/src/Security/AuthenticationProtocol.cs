using System.Runtime.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Identifies an authentication protocol.
/// </summary>
[TypeScriptEnum("Pelvazo")]
[LocalizableEnum(typeof(SecurityText))]
public enum AuthenticationProtocol
{
	/// <summary>
	/// A security layer not configured to use another authentication protocol.
	/// </summary>
	NotConfigured,

	/// <summary>
	/// Users authenticating using their domain login.
	/// </summary>
	Windows,

	/// <summary>
	/// OpenID Connect authentication.
	/// </summary>
	OpenIdConnect,

	/// <summary>
	/// WSFederation authentication.
	/// </summary>
	WSFederation,

	/// <summary>
	/// AzureAdB2C authentication.
	/// </summary>
	AzureAdB2C,

	/// <summary>
	/// Azure authentication.
	/// </summary>
	[EnumMember(Value = "AzureAd")]
	EntraId,

	/// <summary>
	/// Authentication using credentials stored in a user account.
	/// </summary>
	Basic,

	/// <summary>
	/// OKTA based SAML SSO
	/// </summary>
	Okta,

	// Analysis Services' own sign-in (030's CubeCustomDataStringBuilder sends the SID only under it); appended.
	NativeAnalysisServices
}
