using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Counts requests across fixed intervals; a request that pushes the total past the allowance
    /// waits until the interval that covers it begins.
    /// </summary>
    public class RateLimit : IRateLimit
    {
        private readonly IDelayer _delayer;
        private readonly IStopWatch _stopWatch;
        private readonly int _requestsPerInterval;
        private readonly TimeSpan _interval;
        private int _currentRequestTotal;
        private readonly object _lock = new object();
        private TimeSpan _intervalRolloverAdjustment = TimeSpan.Zero;

        public RateLimit(IDelayer delayer, IStopWatch stopWatch, int requestsPerInterval, TimeSpan interval)
        {
            _delayer = delayer;
            _stopWatch = stopWatch;
            _requestsPerInterval = requestsPerInterval;
            _interval = interval;
        }

        public async Task Limit(int requestSize, CancellationToken cancellationToken)
        {
            // This isn't really needed since WaitForRateLimit will check for cancellation
            // but it is a bit more explicit this way
            cancellationToken.ThrowIfCancellationRequested();

            EnsureStopWatchRunning();
            ReleaseCompletedRequests();
            // The running total includes requests not yet let through, so each new caller queues
            // behind them in later intervals.
            var requestTotal = Take(requestSize);

            if (requestTotal > _requestsPerInterval)
            {
                await WaitForRateLimit(requestTotal, cancellationToken).ConfigureAwait(false);
            }
        }

        void EnsureStopWatchRunning()
        {
            _stopWatch.Start();
        }

        void ReleaseCompletedRequests()
        {
            if (Elapsed < _interval)
                return;

            // Use a lock to make sure only one thread releases the completed requests
            // this avoids locking needlessly for every request
            lock (_lock)
            {
                // Re-check now that we are in a lock to make sure another thread
                // didn't already do this
                var elapsed = Elapsed;

                if (elapsed < _interval)
                    return;

                // Whole intervals that have passed; any leftover part is kept as the rollover
                // adjustment.
                var intervalsCompleted = elapsed.Ticks / _interval.Ticks;

                // Everything that was in the last interval is now completed
                var releaseSize = (int)Math.Min(_requestsPerInterval * intervalsCompleted, _currentRequestTotal);
                Release(releaseSize);

                // Carries the partial interval forward so restarting the stopwatch does not lose
                // time. For example, 2.5s elapsed with a 1s interval frees two intervals and keeps
                // 0.5s.
                _intervalRolloverAdjustment = elapsed.ModulusBy(_interval);
                _stopWatch.Restart();
            }
        }

        TimeSpan Elapsed => _stopWatch.Elapsed + _intervalRolloverAdjustment;

        int Take(int requestSize)
        {
            return Interlocked.Add(ref _currentRequestTotal, requestSize);
        }

        void Release(int requestSize)
        {
            Interlocked.Add(ref _currentRequestTotal, -requestSize);
        }

        async Task WaitForRateLimit(int requestCount, CancellationToken cancellationToken)
        {
            // Stepping down one float before dividing lets an exact multiple count as the earlier
            // interval. With a limit of 10, total 20 waits one interval, while 21 waits two.
            var completedIntervalCount = (int)(NumericExtensions.BitDecrement(requestCount) / _requestsPerInterval);

            var timeUntilIntervalCompleted = _interval.MultiplyBy(completedIntervalCount);

            // Clamped at zero so an interval that has already passed yields no wait instead of a
            // negative delay.
            var delay = (timeUntilIntervalCompleted - Elapsed).PositiveOrZero();

            await _delayer.Delay(delay, cancellationToken).ConfigureAwait(false);
        }
    }
}
