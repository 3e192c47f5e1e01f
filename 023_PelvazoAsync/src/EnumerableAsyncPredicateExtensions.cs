using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Async
{
    /// <summary>
    /// Asynchronous predicates over a plain sequence (a Maybe among others), in the form the modeller calls them.
    /// </summary>
    public static class EnumerableAsyncPredicateExtensions
    {
        /// <summary>
        /// True as soon as one item satisfies the predicate; the items are tested one after another.
        /// </summary>
        public static async ValueTask<bool> AnyAsync<T>(this IEnumerable<T> source,
            Func<T, CancellationToken, ValueTask<bool>> predicate, CancellationToken cancellationToken)
        {
            foreach (var item in source)
            {
                if (await predicate(item, cancellationToken).ConfigureAwait(false))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
