/*
 * Defines the factory contract for rate limits that allow a set number of requests in each time
 * interval.
 */
using System;

namespace Pelvazo.Utilities
{
    public interface IRateLimitProvider
    {
        IRateLimit CreateRateLimit(int requestsPerInterval, TimeSpan interval);
    }
}
