using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Async
{
    /// <summary>
    /// Turns an awaited sequence into an async one (written from its callers: 048's data/source relationship
    /// detectors, which read each data source's relationships through SelectManyAsync).
    /// </summary>
    public static class AsyncEnumerableHelpers
    {
        public static async IAsyncEnumerable<T> AwaitEnumerable<T>(
            Func<CancellationToken, Task<IEnumerable<T>>> source,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            foreach (var item in await source(cancellationToken).ConfigureAwait(false))
            {
                yield return item;
            }
        }
    }
}
