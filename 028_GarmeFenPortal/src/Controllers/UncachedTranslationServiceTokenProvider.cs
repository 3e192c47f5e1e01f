/*
 * Fetches a new translation-service access token on every call by posting to the configured token
 * URL with the subscription key in a request header. A missing key fails before any HTTP traffic
 * is sent. A 403 response is reported as an exhausted quota, and other non-success codes throw
 * through EnsureSuccessStatusCode. A successful response body is returned with a "Bearer " prefix.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controllers
{
    [SingleInstance(As = new[] { typeof(IUncachedTranslationServiceTokenProvider) })]
    public class UncachedTranslationServiceTokenProvider : IUncachedTranslationServiceTokenProvider
    {
        private readonly TranslationServiceKey _translationServiceKey;
        private readonly TranslationServiceUrl _translationServiceUrl;
        private readonly IHttpClientFactory _httpClientFactory;

        private const string OcpApimSubscriptionKeyHeader = "Ocp-Apim-Subscription-Key";
        private const string BearerPrefix = "Bearer ";

        public UncachedTranslationServiceTokenProvider(TranslationServiceKey translationServiceKey,
                                                       TranslationServiceUrl translationServiceUrl,
                                                       IHttpClientFactory httpClientFactory)
        {
            _translationServiceKey = translationServiceKey;
            _translationServiceUrl = translationServiceUrl;
            _httpClientFactory = httpClientFactory;
        }

        public async Task<string> GetToken(CancellationToken cancellationToken)
        {
            // An empty or null key stops the call with a localized exception and sends no request.
            if (_translationServiceKey.Value.IsNullOrEmpty())
            {
                throw new TranslationServiceKeyNotSetException();
            }

            using (var client = _httpClientFactory.CreateClient())
            {
                // Caps each token request at ten seconds. When the limit is exceeded, SendAsync
                // throws.
                client.Timeout = TimeSpan.FromSeconds(10);
                using (var request = CreateTokenRequest())
                {
                    var response = await client.SendAsync(request, cancellationToken);
                    CheckStatusCode(response);

                    var token = await response.Content.ReadAsStringAsync();
                    // The body is the raw token, and the prefix makes it a ready Authorization
                    // value. For example, body "abc" gives "Bearer abc".
                    return BearerPrefix + token;
                }
            }
        }

        private HttpRequestMessage CreateTokenRequest()
        {
            // The POST carries an empty string body. The key goes in the Ocp-Apim-Subscription-Key
            // header, which is added without header-value validation.
            var request = new HttpRequestMessage
                          {
                              Method = HttpMethod.Post,
                              RequestUri = new Uri(_translationServiceUrl.Value),
                              Content = new StringContent(string.Empty),
                          };

            request.Headers.TryAddWithoutValidation(OcpApimSubscriptionKeyHeader, _translationServiceKey.Value);
            return request;
        }

        private static void CheckStatusCode(HttpResponseMessage response)
        {
            // 403 is checked before EnsureSuccessStatusCode so that it maps to the localized quota
            // exception instead of a generic HttpRequestException.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new TranslationServiceQuotaExceededException();
            }

            response.EnsureSuccessStatusCode();
        }
    }
}
