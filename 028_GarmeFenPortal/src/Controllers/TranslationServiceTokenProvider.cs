using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Provides functionality for acquiring tokens necessary for interacting with the translation service.
    /// </summary>
    public class TranslationServiceTokenProvider : ITranslationServiceTokenProvider
    {
        private readonly TranslationServiceKey translationServiceKey;
        private readonly TranslationServiceUrl translationServiceUrl;
        private readonly IHttpClientFactory httpClientFactory;

        /// <summary>
        /// This is the header the token endpoint reads the subscription key from.
        /// </summary>
        private const string OcpApimSubscriptionKeyHeader = "Ocp-Apim-Subscription-Key";
        /// <summary>
        /// The trailing space is needed so the result reads as "Bearer &lt;token&gt;" when used as
        /// an Authorization value.
        /// </summary>
        private const string BearerPrefix = "Bearer ";

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationServiceTokenProvider"/> class.
        /// </summary>
        /// <param name="translationServiceKey">The API key for accessing the translation service.</param>
        /// <param name="translationServiceUrl">The URL endpoint for the translation service token retrieval.</param>
        /// <param name="httpClientFactory">The factory for creating HTTP clients used in token retrieval.</param>
        public TranslationServiceTokenProvider(
            TranslationServiceKey translationServiceKey,
            TranslationServiceUrl translationServiceUrl,
            IHttpClientFactory httpClientFactory)
        {
            this.translationServiceKey = translationServiceKey;
            this.translationServiceUrl = translationServiceUrl;
            this.httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Retrieves an authentication token from the configured translation service.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token to cancel the request.</param>
        /// <returns>The token string prefixed with "Bearer" for authorization.</returns>
        /// <exception cref="TranslationServiceKeyNotSetException">Thrown if the translation service key is null or empty.</exception>
        /// <exception cref="TranslationServiceQuotaExceededException">Thrown if the service responds with a 403 status code.</exception>
        public async Task<string> GetToken(CancellationToken cancellationToken)
        {
            //If the key is unset, throw a custom exception.
            if (translationServiceKey.Value.IsNullOrEmpty())
            {
                // Checked before any HTTP call, so a missing key fails quickly and never sends a
                // request without a key.
                throw new TranslationServiceKeyNotSetException();
            }

            using (var client = httpClientFactory.CreateClient())
            {
                // A hung endpoint is limited to 10 seconds. When the timeout expires, SendAsync
                // throws instead of returning a response.
                client.Timeout = TimeSpan.FromSeconds(10);

                using (var request = CreateTokenRequest())
                {
                    var response = await client.SendAsync(request, cancellationToken);

                    // The status is checked before the body is read, so an error body is never
                    // returned as a token.
                    CheckStatusCode(response);

                    // The whole body is taken as the token text, with no parsing.
                    var token = await response.Content.ReadAsStringAsync();

                    return $"{BearerPrefix}{token}";
                }
            }
        }

        /// <summary>
        /// Creates a new HTTP POST request to the translation service token endpoint with the required headers.
        /// </summary>
        /// <returns>A configured HttpRequestMessage instance.</returns>
        private HttpRequestMessage CreateTokenRequest()
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri(translationServiceUrl.Value),
                Content = new StringContent(string.Empty) //No need for content, but an empty StringContent is used to avoid getting a 411 error.
            };

            // The key is added without header validation, so its value is sent exactly as
            // configured.
            request.Headers.TryAddWithoutValidation(OcpApimSubscriptionKeyHeader, translationServiceKey.Value);

            return request;
        }

        /// <summary>
        /// Checks the HTTP response status code and throws custom exceptions for specific errors.
        /// </summary>
        /// <param name="response">The HTTP response message to validate.</param>
        /// <exception cref="TranslationServiceQuotaExceededException">Thrown on 403 Forbidden status code.</exception>
        private static void CheckStatusCode(HttpResponseMessage response)
        {
            //Status code 403 means the API is running out of credits.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                // A 403 is mapped to its own exception here. Without this, EnsureSuccessStatusCode
                // below would turn it into a generic HttpRequestException.
                throw new TranslationServiceQuotaExceededException();
            }

            // Any other non-2xx status throws HttpRequestException.
            response.EnsureSuccessStatusCode();
        }
    }
}
