/*
 * Covers the Maybe helpers: wrapping values, chaining with Select, Where and LINQ query syntax,
 * taking first or single items, combining several maybes, and the fallbacks read when a maybe is
 * empty. Counters inside the lambdas show which delegates run, proving that selectors, combiners
 * and fallbacks are skipped when there is nothing to pass to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections.MaybeLinq;
using Xunit;

namespace Pelvazo.Collections.Tests
{
    public class MaybeTests
    {
        [Fact]
        public void Maybes_chain_through_select_where_and_query_syntax()
        {
            string? missing = null;
            var selectorCalls = 0;

            // "hello" has length 5, passes n > 2 and is returned. "hi" below has length 2, fails
            // the Where and falls back to 0.
            Assert.Equal(5, "hello".Maybe().Select(s => s.Length).Where(n => n > 2).Or(0));
            Assert.Equal(0, missing.Maybe().Select(s => { selectorCalls++; return s.Length; }).Or(0));
            Assert.Equal(0, "hi".Maybe().Select(s => s.Length).Where(n => n > 2).Or(0));
            // The selector was never called, because Select on an empty maybe does not run it.
            Assert.Equal(0, selectorCalls);

            var lengths = new Dictionary<string, int> { ["a"] = 1 };
            // Query syntax chains the two maybes: 1 from the dictionary plus the length 2 of "bb"
            // gives 3. A missing key makes the whole result empty.
            var sum = from first in lengths.GetMaybe("a")
                      from second in "bb".Maybe(s => s.Length)
                      select first + second;
            Assert.Equal(3, sum.Or(-1));
            Assert.False((from first in lengths.GetMaybe("missing") from second in 2.Maybe() select first + second).HasValue);
        }

        [Fact]
        public void An_empty_sequence_is_told_apart_from_a_default_first_item()
        {
            // A sequence holding 0 still has a first item, which a plain FirstOrDefault could not
            // tell apart from an empty sequence.
            Assert.True(new[] { 0 }.FirstOrNone().HasValue);
            Assert.False(new int[0].FirstOrNone().HasValue);
            // Two items give an empty maybe rather than an exception.
            Assert.False(new[] { 1, 2 }.SingleOrNoneIfMore().HasValue);
            Assert.Equal(7, new[] { 7 }.SingleOrNoneIfMore().Or(0));
            Assert.Equal(new[] { 1, 3 }, new[] { 1.Maybe(), Maybe.None<int>(), 3.Maybe() }.Values());
        }

        [Fact]
        public void WhenAll_needs_every_value_and_only_then_combines()
        {
            var calls = 0;
            var none = (1.Maybe(), Maybe.None<string>()).WhenAll((n, s) => { calls++; return s + n; });
            var both = (1.Maybe(), "x".Maybe()).WhenAll((n, s) => { calls++; return s + n; });

            Assert.False(none.HasValue);
            Assert.Equal("x1", both.Or(""));
            // The combiner ran once, for the pair where both values were present.
            Assert.Equal(1, calls);
            Assert.False(new[] { 1.Maybe(), Maybe.None<int>() }.WhenAll().HasValue);
        }

        [Fact]
        public void Fallbacks_and_failures_are_only_evaluated_when_empty()
        {
            var fallbackCalls = 0;
            Assert.Equal("v", "v".Maybe().Or(() => { fallbackCalls++; return "f"; }));
            Assert.Equal(0, fallbackCalls);
            Assert.Throws<InvalidOperationException>(() => Maybe.None<string>().OrThrow(new InvalidOperationException()));
            Assert.Null(Maybe.None<string>().OrNull());
            Assert.Null(Maybe.None<int>().OrNullable());

            // Try with no filter turns the exception into an empty maybe. With a filter that does
            // not accept FormatException, the exception propagates.
            var ignored = Maybe.Try<int>(() => throw new FormatException());
            Assert.False(ignored.HasValue);
            Assert.Throws<FormatException>(() => Maybe.Try<int>(() => throw new FormatException(), e => e is ArgumentException));
        }
    }
}
