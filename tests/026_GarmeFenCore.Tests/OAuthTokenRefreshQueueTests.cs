/*
 * Checks that OAuthTokenRefreshQueue runs one refresh for callers holding the same stale tokens
 * under one id and gives them all its result. It also checks that a failed refresh is not kept, so
 * a later call with the same tokens refreshes again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;
using Xunit;

namespace GarmeFen.Core.Tests
{
    using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;

    public class OAuthTokenRefreshQueueTests
    {
        /// <summary>
        /// Expiry and issue time are fixed, so tokens built twice from the same string are expected
        /// to compare equal.
        /// </summary>
        private static OAuthTokens Tokens(string refresh) =>
            new OAuthTokens(new AccessToken("a-" + refresh), 3600, new RefreshToken(refresh), null, new DateTime(2026, 1, 1));

        [Fact]
        public async Task StaleTokensAreRefreshedOnceAndAFailedRefreshIsTriedAgain()
        {
            var queue = new OAuthTokenRefreshQueue();
            var id = new OAuthTokenId(Guid.NewGuid());
            var calls = 0;
            var gate = new TaskCompletionSource<OAuthTokens>();
            // Counts the calls and returns a task completed by the test later, so both Refresh
            // calls are made before any result exists.
            Func<CancellationToken, Task<OAuthTokens>> refresh = _ => { calls++; return gate.Task; };

            // Two readers of the same stored tokens: the second waits for the first one's refresh.
            var first = queue.Refresh(Tokens("r1"), id, refresh, CancellationToken.None);
            var second = queue.Refresh(Tokens("r1"), id, refresh, CancellationToken.None);
            // Completing the gate only now means both pending callers receive the same refreshed
            // tokens.
            gate.SetResult(Tokens("r2"));
            Assert.Equal(Tokens("r2"), await first);
            Assert.Equal(Tokens("r2"), await second);
            // One call shows that the second caller joined the first caller's refresh and did not
            // start its own.
            Assert.Equal(1, calls);

            var failing = queue.Refresh(Tokens("r2"), id, _ => Task.FromException<OAuthTokens>(new InvalidOperationException()), CancellationToken.None);
            await Assert.ThrowsAsync<InvalidOperationException>(() => failing);
            // With the same stored tokens as the failed call, a new refresh still runs and its
            // result is returned.
            Assert.Equal(Tokens("r3"), await queue.Refresh(Tokens("r2"), id, _ => Task.FromResult(Tokens("r3")), CancellationToken.None));
        }
    }
}
