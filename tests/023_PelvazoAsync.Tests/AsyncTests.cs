using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dasync.Collections;
using Xunit;

namespace Pelvazo.Async.Tests
{
    public class AsyncTests
    {
        private static async IAsyncEnumerable<int> Numbers(int from, int count, Exception failAfter = null)
        {
            for (var i = from; i < from + count; i++)
            {
                await Task.Yield();
                yield return i;
            }
            if (failAfter != null)
                throw failAfter;
        }

        [Fact]
        public async Task A_producer_hands_over_whole_sequences_in_order()
        {
            var produced = new AsyncEnumerable<int>(async yield =>
            {
                await yield.ReturnManyAsync(new[] { 1, 2 });
                await yield.ReturnManyAsync(Numbers(3, 3));
            });

            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, await produced.ToListAsync());
        }

        [Fact]
        public async Task DistinctBy_keeps_the_first_item_per_key_whichever_way_it_is_read()
        {
            var words = new[] { "apple", "avocado", "banana", "blueberry", "cherry", "apricot" }.ToAsyncEnumerable();
            var distinct = new DistinctByAsyncEnumerable<string, char>(words, (w, _) => new ValueTask<char>(w[0]), null);

            var expected = new[] { "apple", "banana", "cherry" };
            Assert.Equal(expected, await distinct.ToArrayAsync(CancellationToken.None));
            Assert.Equal(expected, await distinct.ToListAsync(CancellationToken.None));
            var enumerated = new List<string>();
            await foreach (var word in distinct)
                enumerated.Add(word);
            Assert.Equal(expected, enumerated);
            Assert.Equal(-1, await distinct.GetCountAsync(onlyIfCheap: true, CancellationToken.None));
            Assert.Equal(3, await distinct.GetCountAsync(onlyIfCheap: false, CancellationToken.None));
        }

        [Fact]
        public async Task OnError_reports_the_handled_exception_type_and_lets_others_through()
        {
            var reported = new List<Exception>();
            var handled = Numbers(1, 2, new TimeoutException("remote timed out")).OnError<int, TimeoutException>(reported.Add);

            Assert.Equal(new[] { 1, 2 }, await handled.ToListAsync());
            Assert.IsType<TimeoutException>(Assert.Single(reported));

            var unhandled = Numbers(1, 2, new InvalidOperationException("broken")).OnError<int, TimeoutException>(reported.Add);
            await Assert.ThrowsAsync<InvalidOperationException>(async () => await unhandled.ToListAsync());
            Assert.Single(reported);
        }
    }
}
