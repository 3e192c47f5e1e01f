/*
 * Removes elements whose asynchronously computed key was already seen, keeping the first element
 * for each key. Plain enumeration streams results and tracks seen keys in a per-enumeration set.
 * The array, list and count methods instead group the source by key and take the first element of
 * each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;

namespace Pelvazo.Async
{
    public class DistinctByAsyncEnumerable<TSource, TKey> : IAsyncIListProvider<TSource>
    {
        private readonly IAsyncEnumerable<TSource> source;
        private readonly Func<TSource, CancellationToken, ValueTask<TKey>> keySelector;
        private readonly IEqualityComparer<TKey> keyComparer;

        public DistinctByAsyncEnumerable(IAsyncEnumerable<TSource> source, Func<TSource, CancellationToken, ValueTask<TKey>> keySelector, IEqualityComparer<TKey> keyComparer)
        {
            this.source = source;
            this.keySelector = keySelector;
            this.keyComparer = keyComparer;
        }

        public async IAsyncEnumerator<TSource> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            // A fresh set for each enumeration, so separate enumerations don't share seen keys.
            var set = new HashSet<TKey>(keyComparer);

            await using (var enumerator = source.ConfigureAwait(false).WithCancellation(cancellationToken).GetAsyncEnumerator())
            {
                while (await enumerator.MoveNextAsync())
                {
                    var element = enumerator.Current;

                    var hash = keySelector(element, cancellationToken);
                    // Add returns false for a key already present. For keys a, b, a, only the
                    // first two elements are yielded.
                    if (set.Add(await hash.ConfigureAwait(false)))
                    {
                        yield return element;
                    }
                }
            }
        }

        public ValueTask<TSource[]> ToArrayAsync(CancellationToken cancellationToken) => DistinctByGroup().ToArrayAsync(cancellationToken);
        public ValueTask<List<TSource>> ToListAsync(CancellationToken cancellationToken) => DistinctByGroup().ToListAsync(cancellationToken);
        /// <summary>
        /// Counting needs the whole source to be enumerated and grouped, so a request for a cheap
        /// count returns -1.
        /// </summary>
        public ValueTask<int> GetCountAsync(bool onlyIfCheap, CancellationToken cancellationToken) => onlyIfCheap ? new ValueTask<int>(-1) : DistinctByGroup().CountAsync(cancellationToken);

        /// <summary>
        /// A null comparer falls back to the default equality comparer for the key type.
        /// </summary>
        private IAsyncEnumerable<TSource> DistinctByGroup() => source.GroupByAwaitWithCancellation(keySelector, (_, g, ct) => g.FirstAsync(ct), keyComparer ?? EqualityComparer<TKey>.Default);
    }
}
