/*
 * Tests RepeatedTaskRunner and the task extension helpers. QuickDelayer records each delay the
 * runner asks for but waits only 10 ms, so runs repeat quickly while the requested intervals stay
 * checkable. CountingTask counts its runs and can throw on chosen run numbers. WaitFor polls for
 * up to ten seconds, so slow scheduling fails an assertion instead of hanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;
using Serilog.Core;
using Xunit;

namespace Pelvazo.Threading.Tests
{
    public class RunnerTests
    {
        /// <summary>Short real waits, recording the delays asked for.</summary>
        private class QuickDelayer : IDelayer
        {
            /// <summary>
            /// The runner can call Delay from several threads, so writers and readers both lock on
            /// the list itself.
            /// </summary>
            public readonly List<TimeSpan> Requested = new List<TimeSpan>();

            public Task Delay(TimeSpan delay, CancellationToken cancellationToken)
            {
                lock (Requested) Requested.Add(delay);
                // The real wait is short but honours the token, so disposing the runner can cut a
                // pending wait.
                return Task.Delay(10, cancellationToken);
            }

            public CancellationTokenSource DelayCancellation(TimeSpan delay) => new CancellationTokenSource(delay);
        }

        private class CountingTask : IRepeatedTask
        {
            /// <summary>
            /// Takes the 1-based run number and returns the exception to throw, or null for a
            /// successful run.
            /// </summary>
            private readonly Func<int, Exception> _failure;
            private int _runs;

            public CountingTask(Func<int, Exception> failure = null) => _failure = failure;

            public int Runs => Volatile.Read(ref _runs);
            public TimeSpan Interval => TimeSpan.FromMilliseconds(200);

            public Task Run(CancellationToken cancellationToken)
            {
                // The runner may call Run from other threads, so the count is incremented
                // atomically and read through Volatile.
                var run = Interlocked.Increment(ref _runs);
                var failure = _failure?.Invoke(run);
                // Throws synchronously from Run rather than returning a faulted task, so the
                // runner must handle a direct throw.
                return failure == null ? Task.CompletedTask : throw failure;
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
            // Rechecks after the deadline, so a condition that never held fails here.
            Assert.True(condition());
        }

        [Fact]
        public void Repeated_tasks_run_again_after_their_interval_until_the_runner_is_disposed()
        {
            var task = new CountingTask();
            var delayer = new QuickDelayer();
            var runner = new RepeatedTaskRunner(new[] { task }, delayer, Logger.None);

            var running = runner.Start();
            WaitFor(() => task.Runs >= 3);
            Assert.False(running.IsCompleted);
            runner.Dispose();

            // After Dispose the run loop ends within 5 s, and the count stays the same for the
            // following 100 ms.
            Assert.True(running.Wait(TimeSpan.FromSeconds(5)));
            var runs = task.Runs;
            Thread.Sleep(100);
            Assert.Equal(runs, task.Runs);
            // Intervals under a second are raised to one second.
            lock (delayer.Requested) Assert.All(delayer.Requested, d => Assert.Equal(TimeSpan.FromSeconds(1), d));
        }

        [Fact]
        public void A_paused_runner_runs_nothing_until_continued()
        {
            var task = new CountingTask();
            using var runner = new RepeatedTaskRunner(new[] { task }, new QuickDelayer(), Logger.None);

            // The paused start must run nothing: the count is still zero after 100 ms.
            runner.StartPaused();
            Thread.Sleep(100);
            Assert.Equal(0, task.Runs);
            runner.Continue();
            WaitFor(() => task.Runs >= 2);
            runner.Pause();
            // The 50 ms pause lets a run already in progress when Pause was called finish before
            // the snapshot.
            Thread.Sleep(50);
            var runs = task.Runs;
            Thread.Sleep(100);
            Assert.Equal(runs, task.Runs);
        }

        [Fact]
        public void A_failed_run_is_retried_but_one_that_must_always_throw_ends_its_task()
        {
            // `flaky` fails only on run 1; `fatal` throws an AggregateException wrapping
            // OutOfMemoryException on every run.
            var flaky = new CountingTask(run => run == 1 ? new InvalidOperationException("first run fails") : null);
            var fatal = new CountingTask(_ => new AggregateException(new OutOfMemoryException()));
            var runner = new RepeatedTaskRunner(new[] { flaky, fatal }, new QuickDelayer(), Logger.None);

            runner.Start();
            WaitFor(() => flaky.Runs >= 3);
            // `fatal` ran once: this exception is not retried and it ends that task, while `flaky`
            // keeps going.
            Assert.Equal(1, fatal.Runs);

            // The fatal error surfaces from Dispose, wrapped again in an AggregateException with a
            // single inner exception.
            var error = Assert.Throws<AggregateException>(() => runner.Dispose());
            Assert.IsType<OutOfMemoryException>(Assert.IsType<AggregateException>(Assert.Single(error.InnerExceptions)).InnerException);
        }

        [Fact]
        public async Task TimeoutAfter_gives_up_on_a_slow_task_and_passes_a_quick_one_through()
        {
            // The source is never completed, so this task never finishes.
            var never = new TaskCompletionSource<int>().Task;

            await Assert.ThrowsAsync<TaskTimedOutException>(() => never.TimeoutAfter(Delayer.Default, 50));
            Assert.Equal(7, await Task.FromResult(7).TimeoutAfter(Delayer.Default, TimeSpan.FromSeconds(5)));
            // A task that has already faulted rethrows its own exception instead of reporting a
            // timeout.
            await Assert.ThrowsAsync<InvalidOperationException>(() => Task.FromException<int>(new InvalidOperationException()).TimeoutAfter(Delayer.Default, 5000));
            // WaitAsync reports a timeout by returning false instead of throwing.
            Assert.False(await never.WaitAsync(Delayer.Default, TimeSpan.FromMilliseconds(20), CancellationToken.None));

            using var cancellation = new CancellationTokenSource(50);
            // SoftCancel ends the await with a cancellation when the token fires, even though the
            // underlying task never completes.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => never.SoftCancel(cancellation.Token));
            Assert.Equal(3, await Task.FromResult(3).SoftCancel(CancellationToken.None));
        }

        [Fact]
        public async Task Failed_tasks_become_none_and_the_rest_keep_their_order()
        {
            var tasks = new[] { Task.FromResult(1), Task.FromException<int>(new InvalidOperationException()), Task.FromResult(3) };

            // Values drops the faulted middle task and keeps the others in their original order.
            Assert.Equal(new[] { 1, 3 }, await tasks.Values());
            Assert.False((await tasks[1].MaybeResult()).HasValue);
            Assert.Equal(new[] { 2, 4, 6 }, await new[] { 1, 2, 3 }.Traverse(i => Task.FromResult(i * 2)));
            // Catch replaces the exception with the handler's value.
            Assert.Equal(5, await Task.FromException<int>(new TimeoutException()).Catch(_ => 5));
        }
    }
}
