/*
 * Tests pools built with ResourcePoolBuilder, covering lending up to the maximum, blocking beyond
 * it, handing returned resources back out, disposing broken or idle ones, disposing the pool
 * itself, pacing new creations and rejecting bad settings. It also tests ThreadSharedResourcePool,
 * which shares one loan among nested loans on a thread. The Pool helper records every Connection
 * it creates and treats one as valid only while it is neither broken nor disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Pelvazo.Pooling.Tests
{
    public class ResourcePoolTests
    {
        private class Connection : IDisposable
        {
            /// <summary>
            /// The counter is static, so Ids keep rising across all tests in the process.
            /// </summary>
            private static int _next;
            public int Id { get; } = Interlocked.Increment(ref _next);
            public bool Broken { get; set; }
            public bool Disposed { get; private set; }
            public DateTime CreatedAt { get; } = DateTime.Now;
            public void Dispose() => Disposed = true;
        }

        /// <summary>
        /// Minimum and maximum are applied first, then the optional configure step. Creations are
        /// recorded under a lock so tests can count them from any thread.
        /// </summary>
        private static ResourcePool<Connection> Pool(List<Connection> created, int min, int max, Func<ResourcePoolBuilder<Connection>, ResourcePoolBuilder<Connection>> configure = null) =>
            (configure ?? (b => b))(ResourcePoolBuilder.ResourcePool<Connection>().WithMinimumPooledItems(min).WithMaximumPooledItems(max))
                .Build(() =>
                {
                    var connection = new Connection();
                    lock (created) created.Add(connection);
                    return connection;
                }, c => !c.Broken && !c.Disposed);

        [Fact]
        public void A_pool_lends_resources_up_to_its_maximum_and_takes_them_back_for_the_next_loan()
        {
            var created = new List<Connection>();
            using var pool = Pool(created, min: 1, max: 2);

            var first = pool.GetResourceContext();
            var second = pool.GetResourceContext();
            Assert.NotSame(first.Resource, second.Resource);
            Assert.Equal(2, pool.ResourceCount);

            // With both resources lent, a third loan is expected to block, so it runs on another
            // task and must not finish within 300 ms.
            var third = Task.Run(() => pool.GetResourceContext());
            Assert.False(third.Wait(300));
            var returned = first.Resource;
            first.Dispose();
            // Returning the same loan twice must still let the third loan get exactly the returned
            // resource, with no new creation and no disposal.
            first.Dispose();
            Assert.True(third.Wait(TimeSpan.FromSeconds(5)));
            Assert.Same(returned, third.Result.Resource);
            Assert.Equal(2, created.Count);
            Assert.False(returned.Disposed);
        }

        [Fact]
        public void A_resource_found_broken_is_disposed_and_replaced()
        {
            var created = new List<Connection>();
            using var pool = Pool(created, min: 0, max: 1);

            var loan = pool.GetResourceContext();
            var broken = loan.Resource;
            // Marking it broken makes the validation fail on return, so the pool is expected to
            // dispose it and hold no resources.
            broken.Broken = true;
            loan.Dispose();

            Assert.True(broken.Disposed);
            Assert.Equal(0, pool.ResourceCount);
            using var next = pool.GetResourceContext();
            Assert.NotSame(broken, next.Resource);
        }

        [Fact]
        public void Disposing_the_pool_disposes_its_idle_resources_and_refuses_new_loans()
        {
            var created = new List<Connection>();
            // A minimum of 2 means two resources exist before any loan, and disposing the pool
            // must dispose both.
            var pool = Pool(created, min: 2, max: 3);

            pool.Dispose();
            Assert.Equal(2, created.Count);
            Assert.All(created, c => Assert.True(c.Disposed));
            Assert.Throws<ObjectDisposedException>(() => pool.GetResourceContext());
        }

        [Fact]
        public void A_loan_given_back_after_the_pool_was_disposed_is_disposed()
        {
            var created = new List<Connection>();
            // An hour-long idle delay keeps idle cleanup from disposing the resource, so its
            // disposal after return comes from the pool having been disposed.
            var pool = Pool(created, min: 0, max: 1, b => b.WithIdleCleanupDelay(TimeSpan.FromHours(1)));
            var loan = pool.GetResourceContext();

            pool.Dispose();
            loan.Dispose();

            Assert.True(loan.Resource.Disposed);
        }

        [Fact]
        public void Idle_resources_above_the_minimum_are_disposed_after_the_idle_delay()
        {
            var created = new List<Connection>();
            using var pool = Pool(created, min: 1, max: 3, b => b.WithIdleCleanupDelay(TimeSpan.FromMilliseconds(200)));
            // Three loans at once force three creations. Once returned, the count is polled for up
            // to 10 seconds until it falls to the minimum of 1, which means two disposals.
            var loans = Enumerable.Range(0, 3).Select(_ => pool.GetResourceContext()).ToList();
            loans.ForEach(l => l.Dispose());

            var watch = Stopwatch.StartNew();
            while (pool.ResourceCount > 1 && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);

            Assert.Equal(1, pool.ResourceCount);
            Assert.Equal(2, created.Count(c => c.Disposed));
        }

        [Fact]
        public void New_resources_are_created_no_faster_than_the_creation_delay()
        {
            var created = new List<Connection>();
            using var pool = Pool(created, min: 0, max: 3, b => b.WithCreationDelay(300));

            using var first = pool.GetResourceContext();
            using var second = pool.GetResourceContext();

            // 250 ms rather than 300 leaves room for timer and clock granularity.
            Assert.True(second.Resource.CreatedAt - first.Resource.CreatedAt >= TimeSpan.FromMilliseconds(250));
            // A creation delay of 600 with a maximum of 3, and a minimum of 3 above a maximum of
            // 2, are both expected to be rejected when the pool is built.
            Assert.Throws<ArgumentException>(() => Pool(created, 0, 3, b => b.WithCreationDelay(600)));
            Assert.Throws<ArgumentException>(() => Pool(created, 3, 2));
        }

        [Fact]
        public void Nested_loans_on_one_thread_share_one_resource()
        {
            var created = new List<Connection>();
            using var inner = Pool(created, min: 0, max: 2);
            var pool = new ThreadSharedResourcePool<Connection>(inner);

            var outer = pool.GetResourceContext();
            // A nested loan on the same thread is expected to share the outer loan's resource, so
            // the inner pool lends only one.
            var nested = pool.GetResourceContext();
            Assert.Same(outer.Resource, nested.Resource);
            Assert.Equal(1, inner.ResourceCount);
            nested.Dispose();
            // After the nested loan ends the outer one still holds its resource, so a direct loan
            // from the inner pool must get a different one.
            using (var again = inner.GetResourceContext())
                Assert.NotSame(outer.Resource, again.Resource);
            Assert.False(outer.Resource.Disposed);
            outer.Dispose();
            Assert.Equal(2, inner.ResourceCount);
            Assert.DoesNotContain(created, c => c.Disposed);
        }

        [Fact]
        public void A_loan_given_back_on_another_thread_is_not_lent_again()
        {
            var created = new List<Connection>();
            using var inner = Pool(created, min: 0, max: 2);
            var pool = new ThreadSharedResourcePool<Connection>(inner);

            var first = pool.GetResourceContext();
            var other = new Thread(() => first.Dispose());
            other.Start();
            other.Join();

            using var second = pool.GetResourceContext();
            // This compares the loan contexts themselves, not their resources.
            Assert.NotSame(first, second);
        }
    }
}
