/*
 * Tests reactive helpers. PausableBuffered holds source items until its pauser sends true and
 * releases them in order, optionally keeping only the newest N. SubscribeLatest and
 * SubscribeAllLatest expose what a subscription has received until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xunit;

namespace Pelvazo.Reactive.Tests
{
    public class ObservableTests
    {
        [Fact]
        public void PausableBuffered_holds_items_while_paused_and_replays_them_on_resume()
        {
            var source = new Subject<int>();
            var pauser = new Subject<bool>();
            var received = new List<int>();
            using var subscription = source.PausableBuffered(pauser).Subscribe(received.Add);

            source.OnNext(1);
            // Before the pauser has produced any value the stream counts as paused, so the first
            // item is held.
            Assert.Empty(received);
            pauser.OnNext(true);
            Assert.Equal(new[] { 1 }, received);
            source.OnNext(2);
            // While resumed, each item passes straight through.
            Assert.Equal(new[] { 1, 2 }, received);
            pauser.OnNext(false);
            source.OnNext(3);
            source.OnNext(4);
            Assert.Equal(new[] { 1, 2 }, received);
            pauser.OnNext(true);
            Assert.Equal(new[] { 1, 2, 3, 4 }, received);
        }

        [Fact]
        public void PausableBuffered_with_a_limit_replays_only_the_latest_items()
        {
            var source = new Subject<int>();
            var pauser = new Subject<bool>();
            var received = new List<int>();
            // With a limit of 2, items 1, 2 and 3 are buffered while paused, and only the last
            // two, 2 and 3, are released.
            using var subscription = source.PausableBuffered(pauser, 2).Subscribe(received.Add);

            source.OnNext(1);
            source.OnNext(2);
            source.OnNext(3);
            pauser.OnNext(true);
            Assert.Equal(new[] { 2, 3 }, received);
        }

        [Fact]
        public void PausableBuffered_holds_items_the_source_emits_on_subscription_until_resumed()
        {
            var source = new Subject<int>();
            var pauser = new Subject<bool>();
            var received = new List<int>();
            // StartWith emits 1 and 2 synchronously during Subscribe; they must still be buffered,
            // not lost or passed through.
            using var subscription = source.StartWith(1, 2).PausableBuffered(pauser).Subscribe(received.Add);

            Assert.Empty(received);
            pauser.OnNext(true);
            Assert.Equal(new[] { 1, 2 }, received);
        }

        [Fact]
        public void SubscribeLatest_exposes_the_latest_value_until_disposed()
        {
            var source = new Subject<string>();
            var latest = source.SubscribeLatest("none");
            Assert.Equal("none", latest.Value);
            source.OnNext("first");
            source.OnNext("second");
            Assert.Equal("second", latest.Value);

            // SubscribeAllLatest sees only values sent after it subscribes, so "first" and
            // "second" are absent.
            var all = source.SubscribeAllLatest();
            source.OnNext("third");
            Assert.Equal(new[] { "third" }, all.Value);

            // Disposing latest leaves the other subscription running, which still records "after".
            latest.Dispose();
            source.OnNext("after");
            Assert.Equal(new[] { "third", "after" }, all.Value);
        }
    }
}
