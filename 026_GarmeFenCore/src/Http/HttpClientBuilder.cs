/*
 * Builds IHttpClient wrappers around a fresh HttpClient on each Build call; WithTimeout returns a
 * new builder rather than changing this one.
 */
using System;
using System.Net.Http;

namespace GarmeFen.Core.Http
{
    public class HttpClientBuilder : IHttpClientBuilder
    {
        public HttpClientBuilder()
        {
        }
        
        private HttpClientBuilder(TimeSpan timeout)
        {
            _timeout = timeout;
        }
        
        public IHttpClientBuilder WithTimeout(TimeSpan timeout)
        {
            return new HttpClientBuilder(timeout);
        }

        public IHttpClient Build()
        {
            var httpClient = new HttpClient();
            // Without a timeout, as with the public constructor, the HttpClient keeps its own
            // default timeout.
            if (_timeout.HasValue)
                httpClient.Timeout = _timeout.Value;
            return new HttpClientWrapper(httpClient);
        }
        
        private readonly TimeSpan? _timeout;
    }
}
