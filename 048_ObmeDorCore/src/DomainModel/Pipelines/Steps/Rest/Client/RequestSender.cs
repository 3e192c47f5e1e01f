/*
 * Sends one REST call described by RequestOptions through a caller-supplied HttpClient and returns
 * the response body as a JSON object. The public method builds the message, sends it, logs the
 * status and either parses the body or throws on a non-success status. It keeps no state between
 * calls, and it is registered as a single shared instance behind IRequestSender.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;
using Serilog;

using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client
{
    /// <summary>
    /// Sends API requests to REST endpoints.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRequestSender) })]
    public class RequestSender : IRequestSender
    {
        public async Task<JObject> SendRequest(RequestOptions options,
                                               HttpClient httpClient,
                                               ILogger logger,
                                               CancellationToken cancellationToken)
        {
            // Disposing the request at the end also releases any string content attached to it.
            using var request = BuildRequest(options);
            using var response = await SendRequest(request, httpClient, cancellationToken).ConfigureAwait(false);
            logger.Verbose("Rest step request returned {StatusCode}", response.StatusCode);

            // A successful response must contain a JSON object, because JObject.Parse throws for
            // an array or a bare value.
            return response.IsSuccessStatusCode
                       ? JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false))
                       : throw new RestResponseException(response.StatusCode);
        }

        private static HttpRequestMessage BuildRequest(RequestOptions options)
        {
            // Setting Query replaces any query already present on BaseEndpoint. Keys and values
            // are escaped, so the key "a b" with the value 5 becomes "a%20b=5". An empty list
            // leaves the query empty.
            var requestUriBuilder = new UriBuilder(options.BaseEndpoint)
                                    {
                                        Query = options.QueryParameters
                                                       .Select(parameter => $"{Uri.EscapeDataString(parameter.Key)}={Uri.EscapeDataString(parameter.Value.ToString()!)}")
                                                       .Join("&")
                                    };

            // Content is sent as UTF-8 JSON only when the options carry a body.
            var request = new HttpRequestMessage
                          {
                              Method = options.Method,
                              RequestUri = requestUriBuilder.Uri,
                              Content = options.JsonBody is not null ? new StringContent(options.JsonBody, Encoding.UTF8, mediaType: "application/json") : null
                          };

            // Each header is added to the request headers, so content headers such as Content-Type
            // are rejected there.
            options.HeaderParameters.ForEach(parameter => request.Headers.Add(parameter.Key, parameter.Value));

            return request;
        }

        private static async Task<HttpResponseMessage> SendRequest(HttpRequestMessage requestUri, HttpClient httpClient, CancellationToken cancellationToken)
            => await httpClient.SendAsync(requestUri, cancellationToken).ConfigureAwait(false);
    }
}
