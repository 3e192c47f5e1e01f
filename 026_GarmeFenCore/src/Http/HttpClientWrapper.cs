/*
 * Wraps a supplied HttpClient behind the IHttpClient interface, forwarding each send unchanged to
 * it, so callers depend on the interface instead of HttpClient directly.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Http
{
    public class HttpClientWrapper : IHttpClient
    {
        private HttpClient client;

        public HttpClientWrapper(HttpClient client)
        {
            this.client = client;
        }

        public void Dispose()
        {
            // Disposing the wrapper also disposes the wrapped client, so the wrapper owns it once
            // constructed.
            client.Dispose();
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return client.SendAsync(request, cancellationToken);
        }
    }

    public interface IHttpClient: System.IDisposable
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }
}
