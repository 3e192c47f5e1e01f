using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.OAuth;
using Pelvazo.Time;
using Pelvazo.Utilities;
using Serilog;
using Xunit;

namespace Pelvazo.DataSource.Api.Common.Tests
{
    public class OAuthTokenRefresherTests
    {
        /// <summary>
        /// Answers each send with the next queued status and body, so the number of queued answers
        /// bounds how many requests a test allows; one request too many makes Dequeue throw.
        /// </summary>
        private class TokenEndpoint : HttpMessageHandler
        {
            private readonly Queue<(HttpStatusCode Status, string Body)> _answers;

            public TokenEndpoint(params (HttpStatusCode, string)[] answers) => _answers = new Queue<(HttpStatusCode, string)>(answers);

            public List<string> Requests { get; } = new();

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Records method, URL, content type and body as one line, so a test can compare a
                // retried request with what was sent.
                Requests.Add($"{request.Method} {request.RequestUri} {request.Content?.Headers.ContentType} {await request.Content.ReadAsStringAsync()}");
                var (status, body) = _answers.Dequeue();
                return new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
            }
        }

        private class RecordingDelayer : IDelayer
        {
            public List<TimeSpan> Delays { get; } = new();

            /// <summary>
            /// Returns at once so backoff costs no time; the list keeps, in order, every wait the
            /// refresher asked for.
            /// </summary>
            public Task Delay(TimeSpan delay, CancellationToken cancellationToken)
            {
                Delays.Add(delay);
                return Task.CompletedTask;
            }

            public CancellationTokenSource DelayCancellation(TimeSpan delay) => new(delay);
        }

        /// <summary>
        /// Pins the time so the ReceivedTime stamped on parsed tokens can be asserted exactly.
        /// </summary>
        private class FixedClock : IClock
        {
            public DateTime UtcNow => new(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc);
            public DateTime LocalTime => UtcNow;
            public void Wait(int milliseconds) { }
        }

        private static readonly RefreshRequest Request = new()
        {
            Request = new OAuthHttpRequest
            {
                HttpMethod = Dto.HttpMethod.Post,
                Url = "https://login.example.test/token",
                Headers = { ["Content-Type"] = "application/x-www-form-urlencoded" },
                Body = "grant_type=refresh_token&refresh_token=r1",
            }
        };

        /// <summary>
        /// Builds a fresh refresher per call over the given handler and delayer, with a Serilog
        /// logger that has no sinks.
        /// </summary>
        private static Task<OAuthTokens> Refresh(TokenEndpoint endpoint, RecordingDelayer delayer) =>
            new OAuthTokenRefresher(new HttpClient(endpoint), new OAuthResponsePartsValidator(new FixedClock()), delayer, new LoggerConfiguration().CreateLogger())
                .Refresh(Request, CancellationToken.None);

        [Fact]
        public async Task A_refresh_request_is_sent_and_the_answer_read_as_tokens_after_a_busy_endpoint_recovers()
        {
            // The first answer is a 503 and the second a valid body whose expires_in is a quoted
            // string; the refresher must accept that string and read it as 3600.
            var endpoint = new TokenEndpoint(
                (HttpStatusCode.ServiceUnavailable, "busy"),
                (HttpStatusCode.OK, @"{""access_token"":""a2"",""expires_in"":""3600"",""refresh_token"":""r2"",""token_type"":""Bearer""}"));
            var delayer = new RecordingDelayer();

            var tokens = await Refresh(endpoint, delayer);

            Assert.Equal("a2", tokens.AccessToken);
            Assert.Equal(3600u, tokens.AccessTokenExpiresInSeconds);
            Assert.Equal("r2", tokens.RefreshToken);
            Assert.Null(tokens.RefreshTokenExpiresInSeconds);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc), tokens.ReceivedTime);
            // One failure leads to exactly one wait of two seconds before the retry.
            Assert.Equal(new[] { TimeSpan.FromSeconds(2) }, delayer.Delays);
            // Index 1 is the retry, which must carry the same method, URL, content type and body
            // as the first attempt.
            Assert.Equal("POST https://login.example.test/token application/x-www-form-urlencoded grant_type=refresh_token&refresh_token=r1", endpoint.Requests[1]);
        }

        [Fact]
        public async Task A_refused_refresh_fails_at_once_and_a_busy_endpoint_fails_after_three_attempts()
        {
            // A 400 with an OAuth error body is final, so only one answer is queued.
            var refusing = new TokenEndpoint((HttpStatusCode.BadRequest, @"{""error"":""invalid_grant""}"));
            // A 500, a 429 and a 502 in a row; each is retried, and the third failure ends the
            // attempts.
            var busy = new TokenEndpoint((HttpStatusCode.InternalServerError, ""), ((HttpStatusCode)429, ""), (HttpStatusCode.BadGateway, "down"));
            var delayer = new RecordingDelayer();

            var refused = await Assert.ThrowsAsync<OAuthTokenRefreshException>(() => Refresh(refusing, new RecordingDelayer()));
            var gaveUp = await Assert.ThrowsAsync<OAuthTokenRefreshException>(() => Refresh(busy, delayer));

            Assert.Contains("invalid_grant", refused.Message);
            Assert.Single(refusing.Requests);
            // The message reports the last status seen, 502.
            Assert.Contains("502", gaveUp.Message);
            // Three attempts give only two waits, doubling from two to four seconds; no wait
            // follows the last failure.
            Assert.Equal(new[] { TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(4) }, delayer.Delays);
        }

        /// <summary>
        /// Each body arrives with status 200: one lacks an access token, one has a negative
        /// lifetime, one a lifetime that is not a number, and one is not JSON; all must raise the
        /// refresh exception instead of yielding tokens.
        /// </summary>
        [Theory]
        [InlineData(@"{""token_type"":""Bearer""}")]
        [InlineData(@"{""access_token"":""a2"",""expires_in"":-5}")]
        [InlineData(@"{""access_token"":""a2"",""expires_in"":""soon""}")]
        [InlineData("<html>sign in</html>")]
        public async Task An_answer_without_usable_tokens_is_rejected(string body)
        {
            await Assert.ThrowsAsync<OAuthTokenRefreshException>(() => Refresh(new TokenEndpoint((HttpStatusCode.OK, body)), new RecordingDelayer()));
        }
    }
}
