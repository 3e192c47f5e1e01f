/*
 * Provides the OpenID Connect issuer for the configured issuer URL by reading it from that URL's
 * discovery document. A ConfigurationManager built lazily around the document does the fetching.
 * It is replaced whenever authentication settings change or app startup completes, so the next
 * call reads the configured URL afresh. A failed fetch is logged and reported as an empty issuer
 * rather than thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Owin.Authentication;

/// <summary>
/// Handles fetching and caching of OpenID Connect configurations from various metadata providers.
/// </summary>
[SingleInstance(As = new[] { typeof(IOpenIdConnectIssuerProvider), typeof(IBusEventListener<IAuthenticationSettingsChanged>), typeof(IAppStartupStatusObserver) })]
public class OpenIdConnectIssuerProvider :
    IOpenIdConnectIssuerProvider, 
    IBusEventListener<IAuthenticationSettingsChanged>,
    IAppStartupStatusObserver
{
    private const string DiscoveryDocumentEndpoint = ".well-known/openid-configuration";

    private readonly Serilog.ILogger _log;
    private readonly ISecurityConfiguration _config;
    // Replaced as a whole rather than changed in place; Lazy defers reading the URL and creating
    // the manager until the first GetIssuer call.
    private Lazy<ConfigurationManager<OpenIdConnectConfiguration>> _configurationManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenIdConnectIssuerProvider"/> class.
    /// </summary>
    /// <param name="config">The configuration settings for the security framework.</param>
    public OpenIdConnectIssuerProvider(ISecurityConfiguration config, Serilog.ILogger log)
    {
        _config = config;
        _log = log;
        ResetConfigurationManager();
    }

    /// <summary>
    /// Asynchronously retrieves the issuer from the OpenID Connect configuration.
    /// </summary>
    /// <returns>The issuer from the OpenID Connect configuration.</returns>
    public async Task<string> GetIssuer(CancellationToken cancellationToken)
    {
        try
        {
            // Caching and refreshing of the fetched configuration are left to
            // ConfigurationManager.
            return (await _configurationManager.Value.GetConfigurationAsync(cancellationToken).ConfigureAwait(false)).Issuer;
        }
        catch (InvalidOperationException failure)
        {
            _log
                .ForContext("OpenIDConnectBaseUrl", _config.OpenIdConnectIssuerUrl)
                .Warning(failure, "An error while attempting to fetch the OpenID Connect metadata document");
            return string.Empty;
        }
    }

    public void Handle(IAuthenticationSettingsChanged busEvent)
    {
        ResetConfigurationManager();
    }

    /// <inheritdoc cref="IObserver{T}.OnNext"/>
    public void OnNext(InitializationStatus status)
    {
        // Other statuses leave the current manager in place.
        if (status == InitializationStatus.Complete)
            ResetConfigurationManager();
    }

    [MemberNotNull(nameof(_configurationManager))]
    private void ResetConfigurationManager()
    {
        // BaseUri always ends in a slash, so the relative discovery endpoint is appended to the
        // issuer path instead of replacing its last segment.
        _configurationManager = new Lazy<ConfigurationManager<OpenIdConnectConfiguration>>
        (() => new ConfigurationManager<OpenIdConnectConfiguration>
                (       new Uri(BaseUri, DiscoveryDocumentEndpoint).AbsoluteUri,
                        new OpenIdConnectConfigurationRetriever()
                )
        );
    }

    /// <summary>
    /// Gets the base URI for the OpenID Connect metadata.
    /// </summary>
    private Uri BaseUri => new(System.Web.VirtualPathUtility.AppendTrailingSlash(this._config.OpenIdConnectIssuerUrl));
}   
