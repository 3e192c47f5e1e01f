/*
 * Tests RateLimit with a hand-set stopwatch and a delayer that records each wait and returns at
 * once. Time therefore moves only when a test sets Elapsed, so the expected waits can be computed
 * exactly from the allowance and the interval.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Pelvazo.Utilities.Tests
{
    public class RateLimitTests
    {
        private sealed class ManualStopWatch : IStopWatch
        {
            public TimeSpan Elapsed { get; set; }

            public void Start()
            {
            }

            /// <summary>
            /// Start does nothing and Restart only zeroes the time, so elapsed time changes only
            /// when a test sets it.
            /// </summary>
            public void Restart() => Elapsed = TimeSpan.Zero;
        }

        private sealed class RecordingDelayer : IDelayer
        {
            public List<TimeSpan> Delays { get; } = new List<TimeSpan>();

            public Task Delay(TimeSpan delay, CancellationToken cancellationToken)
            {
                Delays.Add(delay);
                return Task.FromResult(0);
            }

            public CancellationTokenSource DelayCancellation(TimeSpan delay) => new CancellationTokenSource(delay);
        }

        [Fact]
        public async Task Requests_beyond_the_allowance_wait_for_the_interval_that_covers_them()
        {
            var stopWatch = new ManualStopWatch();
            var delayer = new RecordingDelayer();
            // Allows 10 requests per 1-second interval.
            var rateLimit = new RateLimit(delayer, stopWatch, 10, TimeSpan.FromSeconds(1));

            await rateLimit.Limit(10, CancellationToken.None);
            Assert.Empty(delayer.Delays);

            stopWatch.Elapsed = TimeSpan.FromMilliseconds(250);
            await rateLimit.Limit(10, CancellationToken.None);
            await rateLimit.Limit(CancellationToken.None);

            // Trace: 10 requests at 0 ms fill the first interval. At 250 ms, 10 more need the next
            // interval, which starts at 1000 ms, so they wait 1000 − 250 = 750. The 21st request
            // needs the third interval at 2000 ms, so it waits 2000 − 250 = 1750.
            Assert.Equal(new[] { 750d, 1750 }, delayer.Delays.ConvertAll(d => d.TotalMilliseconds));
        }

        [Fact]
        public async Task Completed_intervals_release_their_requests()
        {
            var stopWatch = new ManualStopWatch();
            var delayer = new RecordingDelayer();
            // A provider-built limit with an allowance of 5 does not delay a single request.
            var rateLimit = new RateLimitProvider(delayer).CreateRateLimit(5);
            var manual = new RateLimit(delayer, stopWatch, 5, TimeSpan.FromSeconds(1));

            await manual.Limit(5, CancellationToken.None);
            stopWatch.Elapsed = TimeSpan.FromSeconds(1.5);
            // At 1.5 s the first interval is over, so its 5 requests no longer count, and 5 more
            // fit without waiting.
            await manual.Limit(5, CancellationToken.None);

            Assert.Empty(delayer.Delays);
            await rateLimit.Limit(CancellationToken.None);
            Assert.Empty(delayer.Delays);
        }
    }
}
