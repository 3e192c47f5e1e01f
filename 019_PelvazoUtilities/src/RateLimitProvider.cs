/*
 * Creates rate limits that share the injected delayer but each get a new RealStopWatch, so every
 * limit tracks its own interval timing.
 */
using System;

namespace Pelvazo.Utilities
{
    public class RateLimitProvider : IRateLimitProvider
    {
        private readonly IDelayer _delayer;

        public RateLimitProvider(IDelayer delayer)
        {
            _delayer = delayer;
        }

        public IRateLimit CreateRateLimit(int requestsPerInterval, TimeSpan interval)
        {
            return new RateLimit(_delayer, new RealStopWatch(), requestsPerInterval, interval);
        }
    }
}
