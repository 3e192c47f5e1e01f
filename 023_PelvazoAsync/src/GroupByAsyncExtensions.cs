// Written from its caller (056's SharedNav6DimensionsColumnProvider): groups a sequence by a key computed
// asynchronously, on System.Linq.Async's grouping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Async
{
    public static class GroupByAsyncExtensions
    {
        public static IAsyncEnumerable<IAsyncGrouping<TKey, TSource>> GroupByAsync<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, CancellationToken, ValueTask<TKey>> keySelector) =>
            source.ToAsyncEnumerable().GroupByAwaitWithCancellation(keySelector);
    }
}
