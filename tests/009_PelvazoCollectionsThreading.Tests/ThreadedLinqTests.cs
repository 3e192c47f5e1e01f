/*
 * Checks that the threaded query helpers run every callback inside the caller's evaluation context
 * and leave the calling thread as it was. It also checks that the first failure cancels the shared
 * context and is rethrown, and how items are split over threads. RequestContext records, in a
 * thread-static slot, which context the current thread is running under.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Threading;
using Xunit;

namespace Pelvazo.Collections.Threading.Tests
{
    public class ThreadedLinqTests
    {
        /// <summary>The host's per-request context: current on a thread only while overridden.</summary>
        private class RequestContext : IEvaluationContext
        {
            /// <summary>
            /// Each thread has its own slot, which starts null, so a worker sees this context only
            /// while it runs inside an override.
            /// </summary>
            [ThreadStatic] public static RequestContext Current;

            /// <summary>
            /// Overrides nest: each one saves what was current before and restores it when
            /// disposed, so disposing in reverse order rewinds the slot step by step.
            /// </summary>
            public IDisposable OverrideContext()
            {
                var previous = Current;
                Current = this;
                return new Restore(() => Current = previous);
            }

            private class Restore : IDisposable
            {
                private readonly Action _restore;
                public Restore(Action restore) => _restore = restore;
                public void Dispose() => _restore();
            }
        }

        [Fact]
        public void Parallel_callbacks_run_inside_the_callers_context()
        {
            var context = new RequestContext();
            var seen = new List<int>();

            // Both lambdas run on worker threads and keep an item only if the context is current
            // there. The ordered query then yields the even numbers from 0 to 198, which is 100
            // values equal to i * 2.
            var selected = Enumerable.Range(0, 200)
                                     .AsParallelOrderedInContext(context)
                                     .Where(i => RequestContext.Current == context && i % 2 == 0)
                                     .Select(i => RequestContext.Current == context ? i : -1)
                                     .AsSequential()
                                     .ToList();
            // ForAll gives no order, so the list is sorted before it is compared, and it is locked
            // because workers add to it at the same time.
            Enumerable.Range(0, 50).AsParallelInContext(context).ForAll(i =>
            {
                if (RequestContext.Current == context)
                    lock (seen) seen.Add(i);
            });

            Assert.Equal(Enumerable.Range(0, 100).Select(i => i * 2), selected);
            Assert.Equal(Enumerable.Range(0, 50), seen.OrderBy(i => i));
            // The test thread never overrode the context, so the slot must still be null here.
            Assert.Null(RequestContext.Current);
        }

        [Fact]
        public void The_first_failure_stops_later_items_and_is_thrown_with_the_others()
        {
            var context = new ParallelContext(1);
            var run = new List<int>();

            // With one degree of parallelism the items run in order, so the plain list needs no
            // lock. Item 3 throws, items 4 to 10 never start, and only that one error comes back.
            var error = Assert.Throws<AggregateException>(() => ThreadedLinq.ExecuteInParallel(Enumerable.Range(1, 10), (i, _) =>
            {
                run.Add(i);
                if (i == 3) throw new InvalidOperationException("item 3");
            }, context));

            Assert.Equal("item 3", Assert.Single(error.InnerExceptions).Message);
            Assert.Equal(new[] { 1, 2, 3 }, run);
            Assert.True(context.Source.IsCancellationRequested);
            Assert.Throws<ArgumentNullException>(() => ThreadedLinq.ExecuteInParallel(new[] { 1 }, (i, _) => { }, null));
        }

        [Fact]
        public void ExecuteParallel_deals_the_items_round_robin_over_the_threads()
        {
            var batches = new List<List<int>>();

            // Three batches over seven items: item i goes to batch i % 3, giving batches 0,3,6,
            // then 1,4, then 2,5.
            var result = ThreadedLinq.ExecuteParallel(Enumerable.Range(0, 7), 3, batch =>
            {
                lock (batches) batches.Add(batch.ToList());
            }, new ParallelContext(3));

            Assert.True(result.IsCompleted);
            Assert.Equal(new[] { "0,3,6", "1,4", "2,5" }, batches.Select(b => string.Join(",", b)).OrderBy(s => s));
        }
    }
}
