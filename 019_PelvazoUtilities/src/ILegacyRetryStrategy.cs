using System;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Retry state driven by the caller: check CanRetry, wait TimeBetweenRetriesInMilliseconds,
    /// call CountRetry; Reset before a new operation.
    /// </summary>
    public interface ILegacyRetryStrategy
    {
        bool IsRetryableException(Exception exception);
        void Reset();
        void CountRetry();
        bool CanRetry { get; }
        int TimeBetweenRetriesInMilliseconds { get; }
    }
}
