/*
 * Convenience overloads over IRateLimit. Each one takes a single request slot, and the callback
 * overloads run their callback only after the limit's wait completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Utilities
{
    public static class RateLimitExtensions
    {
        private const int DefaultRequestSize = 1;

        public static Task Limit(this IRateLimit rateLimit, CancellationToken cancellationToken)
        {
            return rateLimit.Limit(DefaultRequestSize, cancellationToken);
        }

        public static async Task<T> Limit<T>(
            this IRateLimit rateLimit, Func<T> throttledCallback, CancellationToken cancellationToken)
        {
            await rateLimit.Limit(cancellationToken).ConfigureAwait(false);
            // If the awaited Limit throws, for instance on cancellation, the callback is never
            // invoked.
            return throttledCallback();
        }

        public static async Task Limit(this IRateLimit rateLimit, Action throttledCallback, CancellationToken cancellationToken)
        {
            await rateLimit.Limit(cancellationToken).ConfigureAwait(false);
            throttledCallback();
        }

        public static IRateLimit CreateRateLimit(this IRateLimitProvider rateLimitProvider, int requestsPerSecond)
        {
            // Fixes the interval at one second, so requestsPerSecond becomes the count allowed per
            // interval.
            return rateLimitProvider.CreateRateLimit(requestsPerSecond, TimeSpan.FromSeconds(1));
        }
    }
}
