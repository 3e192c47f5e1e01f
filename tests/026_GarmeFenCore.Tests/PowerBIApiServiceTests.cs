/*
 * Serves the Power BI REST calls from a local HttpListener, so the real HTTP path runs end to end.
 * This covers building the URL from the base URL setting, adding the bearer header from fresh
 * OAuth tokens, and reading the JSON workspace list. Each service call is started first and
 * awaited only after the listener has answered it. A 401 answer must surface as
 * PowerBiApiException.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.PowerBI;
using GarmeFen.Core.Settings.New;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class PowerBIApiServiceTests
    {
        [Fact]
        public async Task WorkspacesAreListedWithTheTokensAccessTokenAndAFailedAnswerThrows()
        {
            // Binding to port 0 makes the OS choose a free port; the probe is stopped at once so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();

            var store = new InMemorySystemSettingsStore();
            // The base URL ends in "/v1.0/", so the request path checked below is
            // "/v1.0/myorg/groups".
            store.Values["PowerBIApiBaseUrl"] = $"http://127.0.0.1:{port}/v1.0/";
            var tokenId = new OAuthTokenId(Guid.NewGuid());
            var tokens = new Mock<IAnalysisServicesOAuthTokenProvider>();
            // Every FreshTokens call for this id returns access token "token-1", which should
            // appear in the Authorization header.
            tokens.Setup(t => t.FreshTokens(tokenId, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new OAuthTokens.OAuthTokens(new AccessToken("token-1"), 3600, new RefreshToken("r"), null, DateTime.UtcNow));
            var clients = new Mock<IHttpClientFactory>();
            // The factory hands out a new HttpClient on each call, whatever name is asked for.
            clients.Setup(f => f.CreateClient(It.IsAny<string>())).Returns(() => new HttpClient());
            var service = new PowerBIApiService(tokens.Object, new PowerBIRestApiConnector(clients.Object, new PowerBIApiBaseUrl(store)));

            // The task is not awaited here, because it cannot finish until the listener below has
            // accepted and answered the request.
            var listed = service.GetWorkspacesAsync(tokenId, CancellationToken.None);
            var context = await listener.GetContextAsync();
            Assert.Equal("/v1.0/myorg/groups", context.Request.Url.AbsolutePath);
            Assert.Equal("Bearer token-1", context.Request.Headers["Authorization"]);
            // The extra isReadOnly field is ignored, and the list is compared by equality with
            // PowerBIWorkspace("w-1", "Sales").
            Answer(context, 200, "{\"value\":[{\"id\":\"w-1\",\"isReadOnly\":false,\"name\":\"Sales\"}]}");
            Assert.Equal(new[] { new PowerBIWorkspace("w-1", "Sales") }, await listed);

            // An expired or unauthorised token: the caller gets PowerBiApiException, not an empty list.
            var refused = service.GetWorkspacesAsync(tokenId, CancellationToken.None);
            Answer(await listener.GetContextAsync(), 401, "{\"error\":{\"code\":\"TokenExpired\"}}");
            // The failed status reaches the caller as an exception whose message includes the
            // status code 401.
            var e = await Assert.ThrowsAsync<PowerBiApiException>(() => refused);
            Assert.Contains("401", e.Message);
        }

        /// <summary>
        /// Sets the status, JSON content type and exact length, writes the UTF-8 body, then closes
        /// the response, which completes the pending client request.
        /// </summary>
        private static void Answer(HttpListenerContext context, int status, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
