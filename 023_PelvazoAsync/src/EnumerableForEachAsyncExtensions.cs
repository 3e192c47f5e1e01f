using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Async
{
    /// <summary>
    /// Runs an asynchronous action over a plain sequence, in the form the modeller calls it (068's OData snapshot cleaner).
    /// </summary>
    public static class EnumerableForEachAsyncExtensions
    {
        /// <summary>
        /// Runs the action for each item, one after another, stopping when the token is cancelled.
        /// </summary>
        public static async Task ForEachAsync<T>(this IEnumerable<T> source, Func<T, CancellationToken, Task> action,
            CancellationToken cancellationToken)
        {
            foreach (var item in source)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await action(item, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
