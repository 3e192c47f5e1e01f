/*
 * Base for retry policies that keep their own counter. IsRetryableException defers to the filter
 * delegate given to the constructor, while subclasses define CountRetry, Reset, CanRetry and the
 * wait between retries.
 */
using System;

namespace Pelvazo.Utilities
{
    abstract public class LegacyRetryStrategy : ILegacyRetryStrategy
    {
        readonly Func<Exception, bool> _retryableExceptionFilter;

        public bool IsRetryableException(Exception exception)
        {
            return _retryableExceptionFilter(exception);
        }

        public abstract void Reset();
        public abstract void CountRetry();
        public abstract bool CanRetry { get; }
        public abstract int TimeBetweenRetriesInMilliseconds { get; }

        protected LegacyRetryStrategy(Func<Exception, bool> retryableExceptionFilter)
        {
            _retryableExceptionFilter = retryableExceptionFilter;
        }
    }
}
