/*
 * Retry policy whose wait grows geometrically, as initialInterval times the factor raised to the
 * retry count. A retry is allowed only while that wait stays within exitIntervalLimit.
 */
using System;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// exitIntervalLimit is often called "maximum back-off time"
    /// </summary>
    public class ExponentialLegacyRetryStrategy : LegacyRetryStrategy
    {
        readonly int _initialInterval;
        readonly int _increaseInRetryTimeFactor;
        readonly int _exitIntervalLimit;

        int _retryCounter;

        public ExponentialLegacyRetryStrategy(
            int initialInterval,
            int increaseInRetryTimeFactor,
            int exitIntervalLimit,
            Func<Exception, bool> retryableExceptionFilter)
            : base(retryableExceptionFilter)
        {
            if (initialInterval <= 0)
                throw new ArgumentOutOfRangeException("initialInterval", "cannot be zero or negative number");

            _initialInterval = initialInterval;
            // Factors below 1 are raised to 1, which keeps the wait constant instead of letting it
            // shrink or change sign.
            _increaseInRetryTimeFactor = Math.Max(increaseInRetryTimeFactor, 1);
            _exitIntervalLimit = exitIntervalLimit;
        }

        public override void CountRetry()
        {
            _retryCounter++;
        }

        public override bool CanRetry
        {
            // With 100 ms, factor 2 and limit 1000, the waits 100, 200, 400 and 800 pass. After
            // the fourth CountRetry the wait is 1600, which exceeds the limit, so CanRetry turns
            // false.
            get { return TimeBetweenRetriesInMilliseconds <= _exitIntervalLimit; }
        }

        public override void Reset()
        {
            _retryCounter = 0;
        }

        public override int TimeBetweenRetriesInMilliseconds
        {
            get
            {
                // Math.Min caps the double before the cast, so a very large or infinite power
                // becomes int.MaxValue instead of overflowing the int.
                return
                    (int)
                    Math.Min(Math.Pow(_increaseInRetryTimeFactor, _retryCounter)*_initialInterval, int.MaxValue);
            }
        }
    }
}
