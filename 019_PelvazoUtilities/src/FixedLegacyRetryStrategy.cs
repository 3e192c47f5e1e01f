/*
 * Retry policy with a constant wait and a maximum number of retries. The count goes up through
 * CountRetry and is cleared by Reset.
 */
using System;

namespace Pelvazo.Utilities
{
    public class FixedLegacyRetryStrategy : LegacyRetryStrategy
    {
        int _retryCounter;
        readonly int _retries;

        public FixedLegacyRetryStrategy(
            int retries,
            int timeBetweenRetriesInMilliseconds,
            Func<Exception, bool> retryableExceptionFilter)
            : base(retryableExceptionFilter)
        {
            TimeBetweenRetriesInMilliseconds = timeBetweenRetriesInMilliseconds;
            _retries = retries;
        }

        public override void CountRetry()
        {
            _retryCounter++;
        }

        public override bool CanRetry
        {
            // With retries set to 3, CanRetry holds at counts 0, 1 and 2 and is false after the
            // third CountRetry. Zero or negative retries never allow a retry.
            get { return _retryCounter < _retries; }
        }

        public override void Reset()
        {
            _retryCounter = 0;
        }

        public override int TimeBetweenRetriesInMilliseconds
        {
            get;
        }
    }
}
