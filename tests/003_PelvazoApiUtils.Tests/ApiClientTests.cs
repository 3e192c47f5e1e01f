/*
 * Tests that the service-client factory builds REST clients and SignalR hub clients whose requests
 * carry a bearer JWT signed with a shared symmetric key. The token holds the caller's claims and
 * uses the service URL as its audience. Each test decodes the captured token with Validate, using
 * the same key, to check the signature, the audience and the claim. The hub test drives a local
 * HTTP listener to observe the negotiate request, then checks that the connect loop keeps running
 * after a refused reply and ends only on cancellation.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Rest;
using Xunit;

namespace Pelvazo.ApiUtils.Tests
{
    public class ApiClientTests
    {
        /// <summary>
        /// Fixed 64-byte key built in code: the factories get it as Base64 and Validate uses the
        /// raw bytes, so both sides must come from this one array.
        /// </summary>
        private static readonly byte[] SharedKey = Enumerable.Range(0, 64).Select(i => (byte) (i * 7)).ToArray();
        private static readonly string SharedKeyBase64 = Convert.ToBase64String(SharedKey);

        /// <summary>
        /// Checks the signature and the audience but not the issuer; a wrong audience or key throws
        /// a SecurityTokenException subtype, which the REST test relies on.
        /// </summary>
        private static ClaimsPrincipal Validate(string token, string audience) =>
            new JwtSecurityTokenHandler().ValidateToken(token, new TokenValidationParameters
            {
                ValidAudience = audience,
                ValidateIssuer = false,
                IssuerSigningKey = new SymmetricSecurityKey(SharedKey)
            }, out _);

        /// <summary>
        /// The factory is checked to set BaseUri and to pass in the provider's HttpClient;
        /// Credentials exposes the request signer so the test can run it on a hand-made request.
        /// </summary>
        public class TestApiClient : ServiceClient<TestApiClient>
        {
            public TestApiClient(ServiceClientCredentials credentials, HttpClient httpClient, bool disposeHttpClient)
                : base(httpClient, disposeHttpClient) => Credentials = credentials;

            public Uri BaseUri { get; set; }
            public ServiceClientCredentials Credentials { get; }
        }

        /// <summary>
        /// Hands out one HttpClient instance, so the test can check by reference that the factory
        /// used it rather than creating its own.
        /// </summary>
        private class HttpClientProvider : IHttpClientProvider
        {
            public HttpClient Client { get; } = new HttpClient();
            public HttpClient GetClient() => Client;
        }

        [Fact]
        public async Task A_REST_client_signs_its_requests_with_a_token_from_the_shared_key()
        {
            var provider = new HttpClientProvider();
            var client = new ServiceClientFactory(provider).Create<TestApiClient>("https://api.example.test/", SharedKeyBase64, new Claim("tenant", "acme"));

            Assert.Equal(new Uri("https://api.example.test/"), client.BaseUri);
            Assert.Same(provider.Client, client.HttpClient);
            var request = new HttpRequestMessage(HttpMethod.Get, "https://api.example.test/tenants");
            // The credentials add the header only when asked, so the test runs them itself instead
            // of sending the request.
            await client.Credentials.ProcessHttpRequestAsync(request, CancellationToken.None);

            Assert.Equal("Bearer", request.Headers.Authorization.Scheme);
            var principal = Validate(request.Headers.Authorization.Parameter, "https://api.example.test/");
            Assert.Equal("acme", principal.FindFirst("tenant").Value);
            // The same token checked against a different audience must fail, which shows the
            // audience is bound to the base URL.
            Assert.ThrowsAny<SecurityTokenException>(() => Validate(request.Headers.Authorization.Parameter, "https://other.example.test/"));
        }

        public class Handler
        {
        }

        public class TestHubClient : SignalRClient<Handler>
        {
            public TestHubClient(Handler handler, string hubUrl, ITokenProvider tokenProvider) : base(handler, hubUrl, tokenProvider) { }

            public Handler SubscribedHandler { get; private set; }

            protected override void Subscribe(HubConnection connection, Handler handler) => SubscribedHandler = handler;
        }

        [Fact]
        public async Task A_hub_client_connects_to_the_hub_url_with_a_signed_token_and_keeps_retrying_until_cancelled()
        {
            // Binding to port 0 lets the OS pick a free port, which is read and released so that
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            var serviceUrl = $"http://127.0.0.1:{port}/api/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(serviceUrl);
            listener.Start();
            // Answers only the first request, records its path and Authorization header, and
            // replies 503 so that negotiation fails and the client must try again.
            var firstRequest = Task.Run(() =>
            {
                var context = listener.GetContext();
                var seen = (context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"]);
                context.Response.StatusCode = 503;
                context.Response.Close();
                return seen;
            });

            var handler = new Handler();
            // Create gets the service URL and a relative hub path; the assertions below show that
            // they are joined into the request path and that the service URL alone is the token
            // audience.
            await using var client = new SignalRClientFactory().Create<TestHubClient, Handler>(handler, serviceUrl, "hubs/upgrade", SharedKeyBase64, new Claim("tenant", "acme"));
            using var cancellation = new CancellationTokenSource();
            var connecting = client.Connect(cancellation.Token);

            // Guards against a hang: if no request arrives within 20 seconds, WhenAny returns the
            // delay task and the assertion fails.
            Assert.Same(firstRequest, await Task.WhenAny(firstRequest, Task.Delay(TimeSpan.FromSeconds(20))));
            var (path, authorization) = await firstRequest;
            // The client's first call is the hub path with negotiate appended.
            Assert.Equal("/api/hubs/upgrade/negotiate", path);
            Assert.StartsWith("Bearer ", authorization);
            Assert.Equal("acme", Validate(authorization.Substring("Bearer ".Length), serviceUrl).FindFirst("tenant").Value);
            // By the time the first request has been answered, Subscribe has received the handler
            // that was passed to Create.
            Assert.Same(handler, client.SubscribedHandler);

            // After the 503 the connect task is still pending, because the client is still
            // retrying.
            Assert.False(connecting.IsCompleted);
            cancellation.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => connecting);
            // A client whose connect was cancelled cannot be connected again; a second Connect
            // throws InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => client.Connect(CancellationToken.None));
        }
    }
}
