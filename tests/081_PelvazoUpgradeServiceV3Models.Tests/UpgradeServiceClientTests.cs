/*
 * Runs the UpgradeService client against a local HttpListener that answers two requests: a known
 * tenant path gets a JSON tenant body, and anything else gets 404. It checks that the client sends
 * a bearer token, puts the tenant id with its space into the path, and maps the JSON fields onto
 * the tenant model. It also checks that the failed call throws HttpOperationException.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Rest;
using Pelvazo.ApiUtils;
using Xunit;

namespace Pelvazo.UpgradeService.V3.Models.Tests
{
    public class UpgradeServiceClientTests
    {
        private class Client : IHttpClientProvider
        {
            public HttpClient GetClient() => new HttpClient();
        }

        [Fact]
        public async Task TheClientAsksTheServiceForATenantWithItsTokenAndRefusesAFailedCall()
        {
            // The port is picked at random between 20000 and 40000 to lower the chance of clashing
            // with another listener, and HttpListener requires the prefix to end with a slash.
            int port = new Random().Next(20000, 40000);
            string url = $"http://127.0.0.1:{port}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The server task writes these on each request and the test reads them after a call
            // returns, so the authorization check must run after the first call and before the
            // second overwrites them.
            string authorization = null, path = null;
            var server = Task.Run(async () =>
            {
                // Exactly two contexts are served, one per client call, and awaiting server at the
                // end makes sure both were handled.
                for (int i = 0; i < 2; i++)
                {
                    var context = await listener.GetContextAsync();
                    authorization = context.Request.Headers["Authorization"];
                    path = context.Request.Url.AbsolutePath;
                    // The space in the tenant id is accepted in either its escaped or its plain
                    // form.
                    bool known = path == "/tenants/t%201" || path == "/tenants/t 1";
                    context.Response.StatusCode = known ? 200 : 404;
                    var body = Encoding.UTF8.GetBytes(known ? "{\"id\":\"t 1\",\"releaseDay\":\"Sunday\",\"releaseChannel\":{\"id\":\"c\",\"name\":\"Stable\"},\"nextScheduledRelease\":{\"scheduled\":\"2026-01-04T02:00:00+00:00\"}}" : "");
                    await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                    context.Response.Close();
                }
            });

            var service = new ServiceClientFactory(new Client()).Create<V3.UpgradeService>(url, Convert.ToBase64String(new byte[32]));
            IUpgradeService upgradeService = service;

            var tenant = await upgradeService.Tenants.GetAsync("t 1");
            Assert.StartsWith("Bearer ", authorization);
            Assert.True(tenant.ReleaseDay == DayOfWeek.Sunday);
            Assert.Equal("Stable", tenant.ReleaseChannel.Name);
            Assert.Equal(new DateTimeOffset(2026, 1, 4, 2, 0, 0, TimeSpan.Zero), tenant.NextScheduledRelease.Scheduled);

            // The second call falls into the 404 branch with an empty body.
            await Assert.ThrowsAsync<HttpOperationException>(() => upgradeService.Tenants.GetAsync("unknown"));
            await server;
        }
    }
}
