using Newtonsoft.Json;

namespace GarmeFen.Core.Security;

/// <summary>
/// Settings for the supported identity providers; the fields that apply depend on
/// AuthenticationProtocol.
/// </summary>
public class SecurityProviderConfiguration
{
    public AuthenticationProtocol AuthenticationProtocol { get; set; }
    
    /// <summary>
    /// Only the Active Directory principal context reads this container.
    /// </summary>
    public string ActiveDirectoryPrincipalContextContainer { get; set; }
    public string WSFederationAuthenticationProvider { get; set; }
    public string WSFederationWTRealm { get; set; }
    /// <summary>
    /// AAD App Reg - Overview - Application (client) ID
    /// </summary>
    public string OpenIdConnectClientId { get; set; }
    /// <summary>
    /// AAD App Reg - Endpoints - OpenID Connect metadata document (.well-known/openid-configuration)
    /// </summary>
    public string OpenIdConnectIssuerUrl { get; set; }
    /// <summary>
    /// AAD App Reg - Overview - Directory (tenant) ID
    /// </summary>
    public string OpenIdConnectTenant { get; set; }

    /// <summary>
    /// Property setting for whether or not to use the legacy Azure Graph API.
    /// </summary>
    public bool UseLegacyAzureGraph { get; set; } = false;

    /// <summary>
    /// If left null, we will use the value that has been set with the ApiSecurity.SetApiClientSecret method
    /// </summary>
    public string OpenIdConnectAppKey { get; set; }

    /// <summary>
    /// Optional - AAD sign-in uses app's URL when we removed this
    /// </summary>
    public string OpenIdConnectRedirectUri { get; set; }


    /// <summary>
    /// These settings apply only to Azure AD B2C sign-in.
    /// </summary>
    public string AzureAdB2CSignInPolicy { get; set; }
    public string AzureAdB2CPasswordResetPolicy { get; set; }
    /// <summary>
    /// This shared key is secret material and must be kept out of logs and out of client responses.
    /// </summary>
    public string AzureAdB2CIdTokenHintSharedKey { get; set; }

    /// <summary>
    /// AAD App Reg - Overview - Application (client) ID
    /// </summary>
    public string GraphApiAppId { get; set; }
    /// <summary>
    /// This app key is a secret, like the B2C shared key.
    /// </summary>
    public string GraphApiAppKey { get; set; }

    public string OktaApiKey { get; set; }

    /// <summary>
    /// An int defaults to 0 when the setting is missing.
    /// </summary>
    public int OktaSearchLimit { get; set; }


}

public class SecurityConfiguration : SecurityProviderConfiguration
{

    /// <summary>
    /// This is always false, and under the AllowAnonymousViewers name it stays false in serialized
    /// output whatever the stored settings contain.
    /// </summary>
    [JsonProperty("AllowAnonymousViewers")]
    public bool AllowGuestUser => false;
}
