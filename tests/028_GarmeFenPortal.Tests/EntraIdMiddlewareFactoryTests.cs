/*
 * Checks that the WS-Fed caching key provider nested privately in EntraIdMiddlewareFactory does
 * not keep a failed first metadata download. The provider is built by reflection over a handler
 * that fails only the first request, and its Issuer is then read twice.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Portal.Owin.Authentication;
using Microsoft.Owin.Security.Jwt;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class EntraIdMiddlewareFactoryTests
    {
        [Fact]
        public void AFailedFirstMetadataFetchIsTriedAgainOnTheNextRead()
        {
            var keys = MetadataOnSecondFetch.KeyProvider(typeof(EntraIdMiddlewareFactory));

            // The first read fetches the metadata, receives 503 and throws.
            Assert.ThrowsAny<Exception>(() => keys.Issuer);
            // The second read fetches again and takes the issuer from the metadata's entityID.
            Assert.Equal("https://sts.example.com/tenant/", keys.Issuer);
        }
    }

    // Answers the first metadata request with 503 and every later one with the tenant's metadata.
    internal class MetadataOnSecondFetch : HttpMessageHandler
    {
        private int _calls;

        /// <summary>
        /// Constructor arguments in order: metadata address, null, a one-minute refresh interval
        /// and the handler.
        /// </summary>
        public static IIssuerSecurityKeyProvider KeyProvider(Type factory) => (IIssuerSecurityKeyProvider)Activator.CreateInstance(
            factory.GetNestedType("WsFedCachingSecurityKeyProvider", BindingFlags.NonPublic),
            "https://login.example.com/federationmetadata.xml", null, TimeSpan.FromMinutes(1), new MetadataOnSecondFetch());

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            => Task.FromResult(++_calls == 1
                ? new HttpResponseMessage(HttpStatusCode.ServiceUnavailable)
                : new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(
                    "<EntityDescriptor xmlns=\"urn:oasis:names:tc:SAML:2.0:metadata\" entityID=\"https://sts.example.com/tenant/\"/>") });
    }
}
