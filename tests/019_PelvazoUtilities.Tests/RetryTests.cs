/*
 * Tests retry strategies built from Configure.Retry. It covers which exceptions are retried, how
 * many attempts are made and what is thrown on giving up, the delays between attempts, first-match
 * conditional rules, capped exponential delays, cancellation and the counters of the legacy
 * strategies. RecordingDelayer logs each delay and completes at once. Fail throws an exception
 * whose message names the attempt number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Pelvazo.Utilities.Tests
{
    public class RetryTests
    {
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

        /// <summary>
        /// Uses the exception type's string constructor. The int return type lets it serve as a
        /// value-returning action.
        /// </summary>
        private static int Fail<TException>(int attempt) where TException : Exception =>
            throw (TException)Activator.CreateInstance(typeof(TException), "attempt " + attempt);

        [Fact]
        public void A_strategy_gives_up_after_its_count_and_throws_the_last_exception()
        {
            var delayer = new RecordingDelayer();
            var attempts = 0;

            var thrown = Assert.Throws<IOException>(() =>
                Configure.Retry
                    .On<IOException>()
                    .Delay(TimeSpan.FromMilliseconds(500), delayer)
                    .GiveUpAndThrowLastAfter(3)
                    .Run(_ => Fail<IOException>(++attempts)));

            // Three attempts give only two delays, because none follows the last attempt. The last
            // exception is rethrown, with the message "attempt 3".
            Assert.Equal(3, attempts);
            Assert.Equal("attempt 3", thrown.Message);
            Assert.Equal(new[] { TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(500) }, delayer.Delays);
        }

        [Fact]
        public void Giving_up_without_throw_last_reports_every_failure_and_success_ends_the_retries()
        {
            var attempts = 0;
            var aggregate = Assert.Throws<AggregateException>(() =>
                Configure.Run(Configure.GiveUpAfter(Configure.Retry, 2), _ => Fail<InvalidOperationException>(++attempts)));
            Assert.Equal(2, aggregate.InnerExceptions.Count);

            attempts = 0;
            // Attempts 1 and 2 throw, and attempt 3 returns 3. Retrying stops at the first
            // success, well under the limit of 5.
            var result = Configure.Retry.GiveUpAfter(5).Run(_ => ++attempts < 3 ? throw new InvalidOperationException() : attempts);
            Assert.Equal(3, result);
        }

        [Fact]
        public void Exceptions_the_strategy_does_not_retry_are_thrown_at_once()
        {
            var attempts = 0;
            Assert.Throws<ArgumentException>(() =>
                Configure.Retry.On<IOException>().GiveUpAfter(5).Run(_ => Fail<ArgumentException>(++attempts)));
            Assert.Equal(1, attempts);
        }

        [Fact]
        public void Conditional_clauses_pick_the_first_matching_rule_and_else_throw_stops_the_rest()
        {
            var delayer = new RecordingDelayer();
            // A factory gives each run a fresh strategy, so attempt counts do not carry over
            // between the runs below.
            Func<IRetryStrategy> strategy = () => Configure.Retry
                .When(e => e is IOException, retry => retry.Delay(TimeSpan.FromSeconds(1), delayer).GiveUpAndThrowLastAfter(2))
                .ElseWhen(e => e is TimeoutException, retry => retry.Delay(TimeSpan.FromSeconds(7), delayer).GiveUpAndThrowLastAfter(4))
                .ElseThrow();

            var ioAttempts = 0;
            Assert.Throws<IOException>(() => strategy().Run(_ => Fail<IOException>(++ioAttempts)));
            Assert.Equal(2, ioAttempts);

            var timeoutAttempts = 0;
            Assert.Throws<TimeoutException>(() => strategy().Run(_ => Fail<TimeoutException>(++timeoutAttempts)));
            Assert.Equal(4, timeoutAttempts);

            var otherAttempts = 0;
            Assert.Throws<FormatException>(() => strategy().Run(_ => Fail<FormatException>(++otherAttempts)));
            Assert.Equal(1, otherAttempts);

            // Trace: IOException gets 2 attempts, so one 1 s delay. TimeoutException gets 4
            // attempts, so three 7 s delays. FormatException matches no rule, so ElseThrow throws
            // it after 1 attempt without any delay.
            Assert.Equal(new[] { 1d, 7, 7, 7 }, delayer.Delays.ConvertAll(d => d.TotalSeconds));
        }

        [Fact]
        public async Task Exponential_delays_grow_by_the_factor_up_to_the_cap_in_async_runs()
        {
            var delayer = new RecordingDelayer();
            var attempts = 0;

            var result = await Configure.Retry
                .DelayExponentially(TimeSpan.FromMilliseconds(100), 2, delayer)
                .UpTo(TimeSpan.FromMilliseconds(300), delayer)
                .Run(async _ =>
                {
                    // Yielding makes the action truly asynchronous, so the async Run path is what
                    // gets exercised.
                    await Task.Yield();
                    if (++attempts < 5) throw new IOException();
                    return "done";
                });

            Assert.Equal("done", result);
            // The delay doubles from 100 ms: 100, 200, then 400 is capped to 300, then 300. Five
            // attempts give four delays.
            Assert.Equal(new[] { 100d, 200, 300, 300 }, delayer.Delays.ConvertAll(d => d.TotalMilliseconds));
        }

        [Fact]
        public void Cancelling_the_run_stops_retrying()
        {
            using var cancellation = new CancellationTokenSource();
            var attempts = 0;

            Assert.ThrowsAny<OperationCanceledException>(() =>
                Configure.Retry.CancelOn(cancellation.Token).Run((Action<CancellationToken>)(ct =>
                {
                    attempts++;
                    // Cancelling inside the first attempt makes the resulting
                    // OperationCanceledException end the run with no further attempt.
                    cancellation.Cancel();
                    ct.ThrowIfCancellationRequested();
                })));

            Assert.Equal(1, attempts);
        }

        [Fact]
        public void Legacy_strategies_count_retries_until_their_limit()
        {
            var exponential = new ExponentialLegacyRetryStrategy(100, 2, 1000, _ => true);
            var waits = new List<int>();
            while (exponential.CanRetry)
            {
                waits.Add(exponential.TimeBetweenRetriesInMilliseconds);
                exponential.CountRetry();
            }
            // Each wait doubles from 100 ms, and CanRetry turns false after four counted retries.
            Assert.Equal(new[] { 100, 200, 400, 800 }, waits);

            var fixedStrategy = new FixedLegacyRetryStrategy(2, 50, e => e is IOException);
            fixedStrategy.CountRetry();
            fixedStrategy.CountRetry();
            Assert.False(fixedStrategy.CanRetry);
            // Reset clears the count, so CanRetry is true again.
            fixedStrategy.Reset();
            Assert.True(fixedStrategy.CanRetry);
            // The predicate decides what is retryable, and ArgumentException is not an
            // IOException.
            Assert.False(fixedStrategy.IsRetryableException(new ArgumentException()));
        }
    }
}
