/*
 * Builds Entra ID authentication for the pipeline. A JWT bearer middleware takes its signing keys
 * and issuer from the tenant's WS-Federation metadata document, and the shared OpenID factory
 * wraps it using a tenant-specific authority. A nested provider caches that metadata for a day. It
 * fetches the metadata synchronously on first use and afterwards refreshes it on a thread-pool
 * thread while the cached keys keep serving. A static retriever downloads and parses the metadata
 * over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Xml;
using Autofac.AttributeExtensions;
using Microsoft.IdentityModel.Protocols.WsFederation;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Owin.Security.OAuth;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using IAppBuilder = Owin.IAppBuilder;

namespace GarmeFen.Portal.Owin.Authentication
{
    [SingleInstance(As = new[] { typeof(IAuthenticationMiddlewareFactory) })]
    public class EntraIdMiddlewareFactory: IAuthenticationMiddlewareFactory, IDynamicMiddlewareFactory
    {
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly ICommonOpenIdMiddlewareFactory _commonOpenIdMiddlewareFactory;
        private readonly ExternalUrl _externalUrl;

        public EntraIdMiddlewareFactory(ISecurityConfiguration securityConfiguration, ICommonOpenIdMiddlewareFactory commonOpenIdMiddlewareFactory, ExternalUrl externalUrl)
        {
            _securityConfiguration = securityConfiguration;
            _commonOpenIdMiddlewareFactory = commonOpenIdMiddlewareFactory;
            _externalUrl = externalUrl;
        }

        public AuthenticationProtocol Protocol => AuthenticationProtocol.EntraId;

        public OwinMiddleware Create(IAppBuilder app, OwinMiddleware next)
        {
            // Bearer tokens must carry the external URL, without its trailing slash, as their
            // audience. The metadata fetch gets a one-minute timeout, the provider's default
            // handler and no certificate validator.
            var bearerMiddleware = new OAuthBearerAuthenticationMiddleware(next, app, new OAuthBearerAuthenticationOptions
            {
                AccessTokenFormat = new JwtFormat(VirtualPathUtility.RemoveTrailingSlash((string)_externalUrl), new WsFedCachingSecurityKeyProvider(
                    $"https://login.windows.net/{_securityConfiguration.OpenIdConnectTenant}/federationmetadata/2007-06/federationmetadata.xml",
                    null, TimeSpan.FromMinutes(1.0), null)),
                AuthenticationType = "ApplicationCookie"
            });

            // The bearer middleware is handed to the shared OpenID factory, and the factory's
            // result is what the pipeline receives.
            return _commonOpenIdMiddlewareFactory.Create(app, bearerMiddleware, Authority);
        }

        // The legacy graph setting picks the authority template, and the tenant fills its
        // placeholder.
        private string Authority => string.Format(_securityConfiguration.UseLegacyAzureGraph
            ? LegacyAzureADDirectoryAccess.Authority
            : EntraIDMicrosoftGraphDirectoryAccess.Authority, _securityConfiguration.OpenIdConnectTenant);

        private class WsFedCachingSecurityKeyProvider : IIssuerSecurityKeyProvider
        {
            private readonly TimeSpan _refreshInterval = TimeSpan.FromDays(1);
            private readonly string _metadataEndpoint;
            private readonly TimeSpan _backchannelTimeout;
            private readonly HttpMessageHandler _backchannelHttpHandler;
            /// <summary>
            /// This starting value lies in the past, so the first read of Issuer or SecurityKeys
            /// always fetches.
            /// </summary>
            private DateTimeOffset _syncAfter = new DateTimeOffset(new DateTime(2001, 1, 1));
            private string _issuer;
            private IEnumerable<SecurityKey> _keys;

            /// <summary>
            /// A null handler is replaced by a WebRequestHandler. A certificate validator is
            /// accepted only together with a WebRequestHandler, because the callback it is wired
            /// into is a property of that type.
            /// </summary>
            public WsFedCachingSecurityKeyProvider(string metadataEndpoint, ICertificateValidator backchannelCertificateValidator, TimeSpan backchannelTimeout, HttpMessageHandler backchannelHttpHandler)
            {
                _metadataEndpoint = metadataEndpoint;
                _backchannelTimeout = backchannelTimeout;
                _backchannelHttpHandler = backchannelHttpHandler ?? new WebRequestHandler();

                if (backchannelCertificateValidator != null)
                {
                    if ((_backchannelHttpHandler as WebRequestHandler) == null)
                        throw new InvalidOperationException("An ICertificateValidator cannot be specified at the same time as an HttpMessageHandler unless it is a WebRequestHandler.");

                    (_backchannelHttpHandler as WebRequestHandler).ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(backchannelCertificateValidator.Validate);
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
                // Within the refresh interval, the cached issuer and keys are returned unchanged.
                if (_syncAfter >= DateTimeOffset.UtcNow)
                {
                    return;
                }

                if (_issuer != null)
                {
                    // The next sync time moves forward before the work is queued. Reads that
                    // arrive during the background fetch therefore keep the cached values instead
                    // of queuing more fetches. A failed background fetch is ignored and is not
                    // retried until the interval passes again.
                    _syncAfter = DateTimeOffset.UtcNow + _refreshInterval;
                    ThreadPool.UnsafeQueueUserWorkItem(state =>
                    {
                        try
                        {
                            RetrieveMetadata();
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }, null);
                }
                else
                {
                    // Nothing is cached yet, so the caller waits for the fetch and receives any
                    // failure.
                    RetrieveMetadata();
                }
            }

            private void RetrieveMetadata()
            {
                // The next sync time is set only after a successful fetch, so a failed first fetch
                // is tried again on the next read.
                var signingKeys = WsFedMetadataRetriever.GetSigningKeys(_metadataEndpoint, _backchannelTimeout, _backchannelHttpHandler);
                _syncAfter = DateTimeOffset.UtcNow + _refreshInterval;
                _issuer = signingKeys.Issuer;
                _keys = signingKeys.Keys;
            }
        }

        private static class WsFedMetadataRetriever
        {
            /// <summary>
            /// No DTDs are processed and no external resources are resolved while the downloaded
            /// XML is read.
            /// </summary>
            private static readonly XmlReaderSettings SafeSettings = new XmlReaderSettings
            {
                XmlResolver = null,
                DtdProcessing = DtdProcessing.Prohibit,
                ValidationType = ValidationType.None
            };

            public static IssuerSigningKeys GetSigningKeys(string metadataEndpoint, TimeSpan backchannelTimeout, HttpMessageHandler backchannelHttpHandler)
            {
                // Setting disposeHandler to false keeps the shared handler usable after this
                // per-call client is disposed.
                using (var client = new HttpClient(backchannelHttpHandler, false))
                {
                    client.Timeout = backchannelTimeout;
                    // These calls block on .Result, and a non-success status throws before any
                    // parsing.
                    using (var response = client.GetAsync(metadataEndpoint).Result)
                    {
                        response.EnsureSuccessStatusCode();
                        using (var reader = XmlReader.Create(response.Content.ReadAsStreamAsync().Result, SafeSettings))
                        {
                            WsFederationConfiguration wsFedConfig = new WsFederationMetadataSerializer().ReadMetadata(reader);
                            return new IssuerSigningKeys
                            {
                                Issuer = wsFedConfig.Issuer,
                                Keys = wsFedConfig.SigningKeys
                            };
                        }
                    }
                }
            }
        }

        // Carries the issuer and signing keys from one metadata read back to the caching provider.
        private class IssuerSigningKeys
        {
            public string Issuer { get; set; }
            public IEnumerable<SecurityKey> Keys { get; set; }
        }
    }
}
