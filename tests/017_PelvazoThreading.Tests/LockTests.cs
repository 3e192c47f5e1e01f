/*
 * Exercises the locking helpers: a monitor lock with an optional or process-wide default timeout,
 * locks keyed by a string name in blocking and async forms, and async disposal helpers.
 * HoldOnAnotherThread keeps a lock on its own thread. It sets `taken` once it owns the lock, then
 * waits on `release` before letting go. This lets a test probe contention and then free the lock
 * in a fixed order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Pelvazo.Threading.Tests
{
    public class LockTests
    {
        /// <summary>
        /// LongRunning gives the holder a dedicated thread, so blocking on `release` ties up no
        /// pool thread. A Monitor lock is owned by the thread that took it, so it must be released
        /// on that same thread.
        /// </summary>
        private static Task HoldOnAnotherThread(object mutex, ManualResetEventSlim taken, ManualResetEventSlim release) =>
            Task.Factory.StartNew(() =>
            {
                using (PelvazoLock.Lock(mutex))
                {
                    taken.Set();
                    release.Wait();
                }
            }, TaskCreationOptions.LongRunning);

        [Fact]
        public void A_timed_lock_held_elsewhere_times_out_and_is_taken_once_released()
        {
            var mutex = new object();
            using var taken = new ManualResetEventSlim();
            using var release = new ManualResetEventSlim();
            var holder = HoldOnAnotherThread(mutex, taken, release);
            // Waiting here ensures the other thread owns the mutex before the timeout checks;
            // otherwise the timed attempts could succeed.
            taken.Wait();

            // A timed attempt that cannot get the lock throws SynchronizationLockException rather
            // than returning.
            Assert.Throws<SynchronizationLockException>(() => mutex.Lock(TimeSpan.FromMilliseconds(50)));
            // The default timeout is shared process state, so it is restored in finally; leaving
            // 50 ms would make later default-timeout locks fail fast.
            TimedLock.SetDefaultLockTimeout(TimeSpan.FromMilliseconds(50));
            try
            {
                Assert.Throws<SynchronizationLockException>(() => PelvazoLock.Lock(mutex));
            }
            finally
            {
                TimedLock.SetDefaultLockTimeout(null);
            }
            // Setting null restores the default, which the test expects to be three minutes.
            Assert.Equal(TimeSpan.FromMinutes(3), TimedLock.DefaultLockTimeout);

            release.Set();
            // Waiting for the holder guarantees the mutex is free before the next attempt.
            holder.Wait();
            using (var held = PelvazoLock.Lock(mutex, TimeSpan.FromSeconds(5)))
                Assert.True(Monitor.IsEntered(mutex));
            // Disposing the handle exits the monitor, so this thread no longer holds it.
            Assert.False(Monitor.IsEntered(mutex));
            Assert.Throws<ArgumentNullException>(() => PelvazoLock.Lock(null));
        }

        [Fact]
        public void A_named_lock_serialises_one_name_only_and_refuses_a_second_release()
        {
            var locks = new NamedLock();
            // This handle holds "report-1" until it is disposed below.
            var first = locks.Lock("report-1");
            var other = Task.Run(() => { using (locks.Lock("report-2")) { } });
            var same = Task.Run(() => { using (locks.Lock("report-1")) { } });

            Assert.True(other.Wait(TimeSpan.FromSeconds(5)));
            // The same name stays blocked for at least 100 ms while `first` is held, whereas a
            // different name got through at once.
            Assert.False(same.Wait(TimeSpan.FromMilliseconds(100)));
            first.Dispose();
            Assert.True(same.Wait(TimeSpan.FromSeconds(5)));
            // A second Dispose throws ObjectDisposedException, so a handle releases the name only
            // once.
            Assert.Throws<ObjectDisposedException>(() => first.Dispose());
            using (locks.Lock("report-1")) { }
        }

        [Fact]
        public async Task An_async_named_lock_lets_the_next_holder_in_only_after_release()
        {
            var locks = new AsyncNamedLock();
            var first = await locks.Lock("model");
            // Left un-awaited so its task stays pending while `first` holds "model".
            var second = locks.Lock("model");
            var other = locks.Lock("cube");

            (await other).Dispose();
            // The delay gives `second` the chance to complete if the lock wrongly let it in.
            await Task.Delay(50);
            Assert.False(second.IsCompleted);
            first.Dispose();
            (await second).Dispose();
            (await locks.Lock("model")).Dispose();
        }

        private class AsyncResource : IAsyncDisposable
        {
            /// <summary>
            /// Counts DisposeAsync calls, so a test can see how many times a helper disposed the
            /// resource.
            /// </summary>
            public int Disposed;
            public ValueTask DisposeAsync()
            {
                Disposed++;
                return default;
            }
        }

        [Fact]
        public async Task UsingAsync_disposes_after_the_action_even_when_it_throws()
        {
            var resource = new AsyncResource();
            // The action reads Disposed before disposal: 0 + 42 = 42, which shows the action runs
            // before the resource is disposed.
            Assert.Equal(42, await Dispose.UsingAsync(resource, r => Task.FromResult(r.Disposed + 42)));
            Assert.Equal(1, resource.Disposed);

            // The action's exception propagates, and the resource is still disposed, which takes
            // the count to 2.
            await Assert.ThrowsAsync<InvalidOperationException>(() => Dispose.UsingAsync(resource, _ => throw new InvalidOperationException()));
            Assert.Equal(2, resource.Disposed);

            var cleanups = 0;
            var fail = true;
            // The cleanup counts each call and throws while `fail` is true.
            var context = new GenericAsyncContext(() =>
            {
                cleanups++;
                if (fail) throw new TimeoutException();
                return Task.CompletedTask;
            });
            await Assert.ThrowsAsync<TimeoutException>(async () => await context.DisposeAsync());
            fail = false;
            await context.DisposeAsync();
            await context.DisposeAsync();
            // Trace: the first call throws (count 1), the second succeeds (count 2) and the third
            // runs nothing. A failed cleanup can be retried, but a successful one runs only once.
            Assert.Equal(2, cleanups);
        }
    }
}
