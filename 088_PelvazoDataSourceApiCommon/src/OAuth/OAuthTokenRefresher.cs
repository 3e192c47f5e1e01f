/*
 * Refresh builds a new HTTP request from the RefreshRequest on every attempt and sends it through
 * the shared HttpClient. On success it parses the JSON body and hands the four token fields to
 * OAuthResponsePartsValidator, whose result it returns. Between attempts it logs a warning and
 * waits through IDelayer with the caller's cancellation token. A refusal or a bad answer ends as
 * OAuthTokenRefreshException, while a connection failure on the last attempt ends as the
 * HttpRequestException itself.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.Utilities;
using Serilog;
using HttpMethod = Pelvazo.DataSource.Api.Common.Dto.HttpMethod;

namespace Pelvazo.DataSource.Api.Common.OAuth
{
    /// <summary>
    /// Sends a refresh request to the OAuth token endpoint and reads the standard token answer
    /// (access_token, expires_in, refresh_token, refresh_token_expires_in). A failed connection, a
    /// 408, 429 or 5xx answer is retried after a growing pause, up to three attempts; any
    /// other refusal fails at once.
    /// </summary>
    public class OAuthTokenRefresher : IOAuthTokenRefresher
    {
        /// <summary>
        /// This counts every attempt, including the first, so there are at most two waits.
        /// </summary>
        private const int MaxAttempts = 3;

        private readonly HttpClient _client;
        private readonly OAuthResponsePartsValidator _validator;
        private readonly IDelayer _delayer;
        private readonly ILogger _logger;

        public OAuthTokenRefresher(HttpClient client, OAuthResponsePartsValidator validator, IDelayer delayer, ILogger logger)
        {
            _client = client;
            _validator = validator;
            _delayer = delayer;
            _logger = logger;
        }

        public async Task<OAuthTokens> Refresh(RefreshRequest refreshRequest, CancellationToken cancellationToken)
        {
            // The loop has no exit condition: each pass either returns the tokens, throws, or
            // falls through to the wait.
            for (var attempt = 1; ; attempt++)
            {
                string failure;
                // A new message is built each time because HttpClient will not send the same
                // HttpRequestMessage twice.
                using (var request = CreateHttpRequest(refreshRequest.Request))
                {
                    try
                    {
                        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                        // The body is read even for a failed status so that the error message and
                        // the log can show it; a response without content counts as an empty body.
                        var body = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        if (response.IsSuccessStatusCode)
                            return ReadTokens(body);

                        failure = $"{(int)response.StatusCode} {response.ReasonPhrase}: {body}";
                        // A non-transient status fails at once, and a transient one fails on the
                        // third attempt. This exception does not match the HttpRequestException
                        // filter, so it leaves the method.
                        if (!IsTransient(response.StatusCode) || attempt == MaxAttempts)
                            throw new OAuthTokenRefreshException($"The token endpoint refused the refresh with {failure}");
                    }
                    catch (HttpRequestException e) when (attempt < MaxAttempts)
                    {
                        // The filter lets a connection failure on the last attempt propagate
                        // unchanged. A cancelled token or an HttpClient timeout surfaces as
                        // TaskCanceledException, which is not caught and is never retried.
                        failure = e.Message;
                    }
                }

                // The wait is 2^attempt seconds: 2 s after the first attempt and 4 s after the
                // second. The third attempt always returns or throws before reaching this point.
                var delay = TimeSpan.FromSeconds(Math.Pow(2, attempt));
                _logger.Warning("OAuth token refresh attempt {Attempt} failed ({Failure}); retrying in {Delay}", attempt, failure, delay);
                await _delayer.Delay(delay, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// For example, 408, 429 and 503 are retried, while 400 or 401 fail at once.
        /// </summary>
        private static bool IsTransient(HttpStatusCode statusCode) =>
            statusCode == HttpStatusCode.RequestTimeout || (int)statusCode == 429 || (int)statusCode >= 500;

        private static HttpRequestMessage CreateHttpRequest(OAuthHttpRequest request)
        {
            var message = new HttpRequestMessage(ConvertMethod(request.HttpMethod), request.Url);
            // ByteArrayContent sets no Content-Type of its own, so a form or JSON body needs that
            // header in request.Headers.
            if (request.Body != null)
                message.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(request.Body));

            // A header goes to the request when the request takes it, else to the content (e.g.
            // Content-Type).
            foreach (var header in request.Headers ?? new System.Collections.Generic.Dictionary<string, string>())
            {
                // Without a body there is no content, so a header that the request itself refuses
                // is dropped.
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return message;
        }

        /// <summary>
        /// Only these four methods are mapped; any other value throws before anything is sent.
        /// </summary>
        private static System.Net.Http.HttpMethod ConvertMethod(HttpMethod method) =>
            method switch
            {
                HttpMethod.Get => System.Net.Http.HttpMethod.Get,
                HttpMethod.Post => System.Net.Http.HttpMethod.Post,
                HttpMethod.Put => System.Net.Http.HttpMethod.Put,
                HttpMethod.Delete => System.Net.Http.HttpMethod.Delete,
                _ => throw new ArgumentOutOfRangeException(nameof(method), method, null)
            };

        private OAuthTokens ReadTokens(string body)
        {
            JObject answer;
            try
            {
                // JObject.Parse throws JsonReaderException for an empty body and for JSON that is
                // not an object, such as an array, so both cases end up in the message below.
                answer = JObject.Parse(body);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                throw new OAuthTokenRefreshException("The token endpoint's answer is not a JSON object");
            }

            // A missing field reads as null. The validator decides which nulls are acceptable and
            // builds the returned tokens.
            return _validator.Validate(
                (string)answer["access_token"],
                Seconds(answer["expires_in"]),
                (string)answer["refresh_token"],
                Seconds(answer["refresh_token_expires_in"]));
        }

        /// <summary>
        /// Lifetimes come as numbers or, from some providers, as numeric text.
        /// </summary>
        private static long? Seconds(JToken token)
        {
            // A missing or JSON-null lifetime becomes null rather than zero.
            if (token == null || token.Type == JTokenType.Null)
                return null;

            // Casting a number to string gives its invariant text, so both 3600 and "3600" give
            // 3600. A value such as 3600.5 or "1h" fails to parse and throws below.
            if (long.TryParse((string)token, NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds))
                return seconds;

            throw new OAuthTokenRefreshException($"The token endpoint returned a lifetime that is not a whole number: {token}");
        }
    }
}
