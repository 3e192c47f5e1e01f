/*
 * Builds the OWIN authentication stage for the EntraId protocol. A bearer-token middleware checks
 * incoming JWTs against the portal's external URL as audience, and against the issuer and signing
 * keys from the tenant's WS-Federation metadata. That middleware is then passed, together with a
 * tenant authority, to the shared OpenID middleware factory. The nested key provider caches the
 * issuer and keys, fetching them on first read and refreshing them in the background once each
 * interval has passed, while the static retriever does the HTTP fetch and the XML parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Threading;
using System.Web;
using System.Xml;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Protocols.WsFederation;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Owin.Security.OAuth;
using Owin;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Owin.Authentication;

public class UserNotFoundException : Exception
{
    public UserNotFoundException(string reason)
        : base(reason)
    {
    }
}

public class UserTokenInvalidException : Exception
{
    public UserTokenInvalidException(string reason): base(reason)
    {
    }
}

internal class IncorrectAuthenticationProtocolException : Exception
{
    public IncorrectAuthenticationProtocolException()
        : base("Incorrect authentication protocol, expected EntraID.")
    {
    }
}

public class AzureAdMiddlewareFactory : IAuthenticationMiddlewareFactory
{
    private readonly ISecurityConfiguration _securityConfiguration;
    private readonly ICommonOpenIdMiddlewareFactory _commonOpenIdMiddlewareFactory;
    private readonly ExternalUrl _externalUrl;

    public AzureAdMiddlewareFactory(ISecurityConfiguration securityConfiguration,
        ICommonOpenIdMiddlewareFactory commonOpenIdMiddlewareFactory, ExternalUrl externalUrl)
    {
        _securityConfiguration = securityConfiguration;
        _commonOpenIdMiddlewareFactory = commonOpenIdMiddlewareFactory;
        _externalUrl = externalUrl;
    }
    
    public AuthenticationProtocol Protocol => AuthenticationProtocol.EntraId;

    public OwinMiddleware Create(IAppBuilder app, OwinMiddleware next)
    {
        // The audience is the external URL with any trailing slash removed. The metadata URL is
        // built from the tenant. Passing a null validator and a null handler makes the provider
        // use a default WebRequestHandler with no certificate callback, and each metadata request
        // times out after one minute.
        var jwt = new OAuthBearerAuthenticationMiddleware(next, app, new OAuthBearerAuthenticationOptions
        {
            AccessTokenFormat = new JwtFormat(
                VirtualPathUtility.RemoveTrailingSlash(_externalUrl),
                new WsFedCachingSecurityKeyProvider("https://login.windows.net/" + _securityConfiguration.OpenIdConnectTenant + "/federationmetadata/2007-06/federationmetadata.xml", null, TimeSpan.FromMinutes(1), null)
            ),
            AuthenticationType = "ApplicationCookie"
        });
        
        // Whatever the common OpenID factory builds around the bearer middleware and the authority
        // is what this method returns.
        return _commonOpenIdMiddlewareFactory.Create(app, jwt, Authority);
    }

    /// <summary>
    /// Chooses one of two authority templates by the UseLegacyAzureGraph flag and formats the
    /// tenant into it.
    /// </summary>
    private string Authority => string.Format(_securityConfiguration.UseLegacyAzureGraph
        ? LegacyAzureADDirectoryAccess.Authority
        : AzureADMicrosoftGraphDirectoryAccess.Authority, _securityConfiguration.OpenIdConnectTenant);
    
    /// <summary>
    /// Both getters refresh the cache before returning, so every read by the JWT format can start a
    /// metadata check.
    /// </summary>
    private class WsFedCachingSecurityKeyProvider : IIssuerSecurityKeyProvider
    {
        private readonly TimeSpan _refreshInterval;
        private readonly string _metadataEndpoint;
        private readonly TimeSpan _backchannelTimeout;
        private readonly HttpMessageHandler _backchannelHttpHandler;

        private DateTimeOffset _syncAfter;
        private string _issuer;
        private IEnumerable<SecurityKey> _keys;

        public WsFedCachingSecurityKeyProvider(string metadataEndpoint,
            ICertificateValidator backchannelCertificateValidator,
            TimeSpan backchannelTimeout, HttpMessageHandler backchannelHttpHandler)
        {
            _refreshInterval = new TimeSpan(1, 0, 0, 0); // 1 day
            // Starting from a fixed instant in the past makes the first read treat the cache as
            // expired and fetch.
            _syncAfter = new DateTimeOffset(new DateTime(2001, 1, 1));
            _metadataEndpoint = metadataEndpoint;
            _backchannelTimeout = backchannelTimeout;
            _backchannelHttpHandler = backchannelHttpHandler ?? new WebRequestHandler();

            // Create passes a null validator, so it skips this branch. When a validator is given,
            // the handler must be a WebRequestHandler, or construction throws.
            if (backchannelCertificateValidator != null)
            {
                var handler = (_backchannelHttpHandler as WebRequestHandler ?? throw new InvalidOperationException(
                    "An ICertificateValidator cannot be specified at the same time as an HttpMessageHandler unless it is a WebRequestHandler."));
                // Set the cert validate callback
                handler.ServerCertificateValidationCallback = backchannelCertificateValidator.Validate;
            }
        }

        public string Issuer
        {
            get
            {
                RefreshMetadata();
                return _issuer;
            }
        }

        public IEnumerable<SecurityKey> SecurityKeys
        {
            get
            {
                RefreshMetadata();
                return _keys;
            }
        }

        private void RefreshMetadata()
        {
            DateTimeOffset now = DateTimeOffset.UtcNow;
            // For example, the first read fetches and blocks, and reads within the next day get
            // the cached values. The first read after that day queues one background fetch but
            // still returns the old issuer and keys.
            if (_syncAfter < now) {
                if (_issuer == null) {
                    // Never looked it up before. This will block until we get it.
                    RetrieveMetadata();
                } else {
                    // We looked it up before but is it time to try and sync again?
                    _syncAfter = now + _refreshInterval;

                    ThreadPool.UnsafeQueueUserWorkItem(state =>
                    {
                        try {
                            // Refreshes the issuer & signing keys
                            RetrieveMetadata();
                        } catch (Exception) {

                        }
                    }, null);
                }
            }
        }

        private void RetrieveMetadata()
        {
            // The next sync time is set only after a successful fetch, so a failing first fetch
            // throws to the caller and the next read tries again.
            IssuerSigningKeys signingKeys = WsFedMetadataRetriever.GetSigningKeys(_metadataEndpoint, _backchannelTimeout,
                _backchannelHttpHandler);
            _syncAfter = DateTimeOffset.UtcNow + _refreshInterval;
            _issuer = signingKeys.Issuer;
            _keys = signingKeys.Keys;
        }
    }

    private static class WsFedMetadataRetriever
    {
        /// <summary>
        /// The reader resolves no external resources and throws on any DTD in the metadata.
        /// </summary>
        private static readonly XmlReaderSettings SafeSettings = new()
            { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit, ValidationType = ValidationType.None };

        public static IssuerSigningKeys GetSigningKeys(string metadataEndpoint, TimeSpan backchannelTimeout,
            HttpMessageHandler backchannelHttpHandler)
        {
            // Passing false keeps the handler alive when this client is disposed, since the
            // provider reuses it on every fetch. The calls block on .Result, and a non-success
            // status throws back to the caller.
            using var httpClient = new HttpClient(backchannelHttpHandler, false);
            httpClient.Timeout = backchannelTimeout;
            using var result = httpClient.GetAsync(metadataEndpoint).Result;
            result.EnsureSuccessStatusCode();

            using var metaDataReader = XmlReader.Create(result.Content.ReadAsStreamAsync().Result, SafeSettings);
            WsFederationConfiguration config = new WsFederationMetadataSerializer().ReadMetadata(metaDataReader);
            return new IssuerSigningKeys { Issuer = config.Issuer, Keys = config.SigningKeys };
        }
    }

    private class IssuerSigningKeys
    {
        public string Issuer { get; set; }
        public IEnumerable<SecurityKey> Keys { get; set; }
    }
}
