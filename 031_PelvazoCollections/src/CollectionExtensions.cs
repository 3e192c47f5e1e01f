using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    /// <summary>
    /// General helpers on sequences, lists, sets and dictionaries.
    /// </summary>
    public static class CollectionExtensions
    {
        //
        // Single items as sequences
        //

        [Pure]
        public static T[] ToEnumerable<T>(this T item) => new[] { item };

        [Pure]
        public static IEnumerable<T> YieldToEnumerable<T>(this T item)
        {
            yield return item;
        }

        [Pure]
        public static IEnumerable<T> Yield<T>(this T item) => item.YieldToEnumerable();

        /// <summary>The items first, then the sequence.</summary>
        [Pure]
        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, params T[] items) => items.Concat(source);

        /// <summary>The items after the source, in order (030's PropertyListDomGenerator appends two at once).</summary>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> source, params T[] items) => source.Concat(items);

        /// <summary>No items for null, else the item alone.</summary>
        [Pure]
        public static T[] ToEnumerableOrEmpty<T>(this T? item) where T : class =>
            item == null ? Array.Empty<T>() : new[] { item };

        [Pure]
        public static T[] ToEnumerableOrEmpty<T>(this T? item) where T : struct =>
            item.HasValue ? new[] { item.Value } : Array.Empty<T>();

        [Pure]
        public static bool IsOneOf<T>(this T item, params T[] candidates) => candidates.Contains(item);

        [Pure]
        public static bool IsIn<T>(this T item, [InstantHandle] IEnumerable<T> candidates) => candidates.Contains(item);

        /// <summary>The item, then next(item), and so on until null.</summary>
        [Pure]
        public static IEnumerable<T> Iterate<T>(this T? start, Func<T, T?> next) where T : class
        {
            for (var current = start; current != null; current = next(current))
                yield return current;
        }

        //
        // Tests
        //

        [Pure]
        public static bool None<T>([InstantHandle] this IEnumerable<T> source) => !source.Any();

        [Pure]
        public static bool None<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Func<T, bool> predicate) => !source.Any(predicate);

        [Pure]
        public static bool None([InstantHandle] this IEnumerable source)
        {
            var enumerator = source.GetEnumerator();
            try
            {
                return !enumerator.MoveNext();
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }

        /// <summary>Exactly one item.</summary>
        [Pure]
        public static bool IsSingular<T>([InstantHandle] this IEnumerable<T> source) => source.Take(2).Count() == 1;

        [Pure]
        public static bool CountExceeds<T>([InstantHandle] this IEnumerable<T> source, int count) => source.Take(count + 1).Count() > count;

        [Pure]
        public static bool CountGreaterThan<T>([InstantHandle] this IEnumerable<T> source, int count) => source.CountExceeds(count);

        [Pure]
        public static bool CountLessThan<T>([InstantHandle] this IEnumerable<T> source, int count) => source.Take(count).Count() < count;

        /// <summary>At least one item, and every item matches.</summary>
        [Pure]
        public static bool AllNotEmpty<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Func<T, bool> predicate)
        {
            var any = false;
            foreach (var item in source)
            {
                if (!predicate(item))
                    return false;
                any = true;
            }

            return any;
        }

        /// <summary>True when every item equals the first (and for no items).</summary>
        [Pure]
        public static bool AllEqual<T>([InstantHandle] this IEnumerable<T> source)
        {
            using var e = source.GetEnumerator();
            if (!e.MoveNext())
                return true;

            var first = e.Current;
            while (e.MoveNext())
            {
                if (!EqualityComparer<T>.Default.Equals(first, e.Current))
                    return false;
            }

            return true;
        }

        [Pure]
        public static bool ContainsDuplicates<T, TKey>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            return source.Any(item => !seen.Add(keySelector(item)));
        }

        [Pure]
        public static bool Contains<T>([InstantHandle] this IEnumerable<T> source, T item, [InstantHandle] Func<T, T, bool> equals) =>
            source.Any(s => equals(s, item));

        [Pure]
        public static bool IntersectsWith<T>([InstantHandle] this IEnumerable<T> source, params T[] items) => source.Intersect(items).Any();

        [Pure]
        public static bool StartsWith<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] IEnumerable<T> prefix)
        {
            using var e = source.GetEnumerator();
            foreach (var item in prefix)
            {
                if (!e.MoveNext() || !EqualityComparer<T>.Default.Equals(e.Current, item))
                    return false;
            }

            return true;
        }

        /// <summary>Compares item by item with the default comparer; a sequence that is a prefix of the other sorts first.</summary>
        [Pure]
        public static int SequenceCompare<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] IEnumerable<T> other)
        {
            var comparer = Comparer<T>.Default;
            using var left = source.GetEnumerator();
            using var right = other.GetEnumerator();
            while (true)
            {
                var hasLeft = left.MoveNext();
                var hasRight = right.MoveNext();
                if (!hasLeft || !hasRight)
                    return hasLeft ? 1 : hasRight ? -1 : 0;

                var result = comparer.Compare(left.Current, right.Current);
                if (result != 0)
                    return result;
            }
        }

        [Pure]
        public static int IndexOf<T>([InstantHandle] this IEnumerable<T> source, T item) =>
            source.IndexOf(s => EqualityComparer<T>.Default.Equals(s, item));

        /// <summary>Index of the first match, or -1.</summary>
        [Pure]
        public static int IndexOf<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;
                index++;
            }

            return -1;
        }

        //
        // Picking items
        //

        /// <summary>The only item; default when there is none or more than one.</summary>
        [Pure]
        public static T? SingleOrDefaultIfMore<T>([InstantHandle] this IEnumerable<T> source)
        {
            using var e = source.GetEnumerator();
            if (!e.MoveNext())
                return default;

            var result = e.Current;
            return e.MoveNext() ? default : result;
        }

        [Pure]
        public static T? SingleOrDefaultIfMore<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Func<T, bool> predicate) =>
            source.Where(predicate).SingleOrDefaultIfMore();

        /// <summary>The item with the greatest key (the first of equals); default when empty.</summary>
        [Pure]
        public static T? Best<T, TKey>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Func<T, TKey> keySelector)
        {
            var comparer = Comparer<TKey>.Default;
            using var e = source.GetEnumerator();
            if (!e.MoveNext())
                return default;

            var best = e.Current;
            var bestKey = keySelector(best);
            while (e.MoveNext())
            {
                var key = keySelector(e.Current);
                if (comparer.Compare(key, bestKey) > 0)
                {
                    best = e.Current;
                    bestKey = key;
                }
            }

            return best;
        }

        /// <summary>The items before the first occurrence of item (all items when it is absent).</summary>
        [Pure]
        public static IEnumerable<T> Before<T>(this IEnumerable<T> source, T item) =>
            source.TakeWhile(s => !EqualityComparer<T>.Default.Equals(s, item));

        /// <summary>The items after the first occurrence of item (none when it is absent).</summary>
        [Pure]
        public static IEnumerable<T> After<T>(this IEnumerable<T> source, T item) =>
            source.AfterFirst(s => EqualityComparer<T>.Default.Equals(s, item));

        /// <summary>The items after the first match.</summary>
        [Pure]
        public static IEnumerable<T> AfterFirst<T>(this IEnumerable<T> source, Func<T, bool> predicate) =>
            source.SkipWhile(s => !predicate(s)).Skip(1);

        /// <summary>The items up to and including the first match.</summary>
        [Pure]
        public static IEnumerable<T> SkipAfter<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                yield return item;
                if (predicate(item))
                    yield break;
            }
        }

        /// <summary>The items from index start to index end, both included.</summary>
        [Pure]
        public static IEnumerable<T> TakeBetween<T>(this IEnumerable<T> source, int start, int end) =>
            source.Skip(start).Take(end - start + 1);

        /// <summary>All items but the last count (Enumerable.SkipLast, which .NET Framework lacks).</summary>
        [Pure]
        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source, int count)
        {
            var held = new Queue<T>();
            foreach (var item in source)
            {
                held.Enqueue(item);
                if (held.Count > count)
                    yield return held.Dequeue();
            }
        }

        //
        // Filtering
        //

        [Pure]
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T?> source) where T : class => source.Where(item => item != null)!;

        [Pure]
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T?> source) where T : struct =>
            source.Where(item => item.HasValue).Select(item => item!.Value);

        [Pure]
        public static IEnumerable<string> NotNullOrEmpty(this IEnumerable<string?> source) =>
            source.Where(s => !string.IsNullOrEmpty(s))!;

        /// <summary>Drops default values and empty strings.</summary>
        [Pure]
        public static IEnumerable<T> NotDefaultOrEmpty<T>(this IEnumerable<T> source) =>
            source.Where(item => !EqualityComparer<T>.Default.Equals(item, default!) && !(item is string s && s.Length == 0));

        /// <summary>Null when the sequence has no items, else the sequence.</summary>
        [Pure]
        public static IEnumerable<T>? NullIfEmpty<T>(this IEnumerable<T> source) => source.Any() ? source : null;

        [Pure]
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T>? source) => source ?? Enumerable.Empty<T>();

        /// <summary>None when the sequence is null or has no items.</summary>
        [Pure]
        public static Maybe<IEnumerable<T>> MaybeNullOrEmpty<T>(this IEnumerable<T>? source) =>
            source != null && source.Any() ? new Maybe<IEnumerable<T>>(source, true) : Maybe.None<IEnumerable<T>>();

        [Pure]
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
            source.DistinctBy(keySelector, EqualityComparer<TKey>.Default);

        /// <summary>The first item of each key, in source order.</summary>
        [Pure]
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            var seen = new HashSet<TKey>(comparer);
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                    yield return item;
            }
        }

        /// <summary>The items of source, then the items of other whose key source lacks.</summary>
        [Pure]
        public static IEnumerable<T> UnionBy<T, TKey>(this IEnumerable<T> source, IEnumerable<T> other, Func<T, TKey> keySelector) =>
            source.Concat(other).DistinctBy(keySelector);

        /// <summary>The items of source that other lacks; duplicates and order are kept.</summary>
        [Pure]
        public static IEnumerable<T> Difference<T>(this IEnumerable<T> source, IEnumerable<T> other)
        {
            var otherItems = new HashSet<T>(other);
            return source.Where(item => !otherItems.Contains(item));
        }

        /// <summary>
        /// The items that every source element yields through itemsSelector, matched by key; the
        /// first source's items are returned.
        /// </summary>
        [Pure]
        public static IEnumerable<TItem> IntersectMany<T, TItem, TKey>(this IEnumerable<T> source, Func<T, IEnumerable<TItem>> itemsSelector, Func<TItem, TKey> keySelector)
        {
            var itemLists = source.Select(s => itemsSelector(s).ToList()).ToList();
            if (itemLists.Count == 0)
                return Enumerable.Empty<TItem>();

            var keySets = itemLists.Skip(1).Select(items => new HashSet<TKey>(items.Select(keySelector))).ToList();
            return itemLists[0].Where(item => keySets.All(keys => keys.Contains(keySelector(item)))).ToList();
        }

        //
        // Reshaping
        //

        [Pure]
        public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> source) => source.SelectMany(items => items);

        /// <summary>
        /// The items of all the sequences grouped by key (in order of first appearance), each group merged into one
        /// result, e.g. the children of several nodes merged member by member.
        /// </summary>
        public static IEnumerable<TResult> MergeBy<T, TKey, TResult>(this IEnumerable<IEnumerable<T>> sources, Func<T, TKey> keySelector, Func<IEnumerable<T>, TResult> merge) =>
            sources.SelectMany(items => items).GroupBy(keySelector).Select(group => merge(group));

        /// <summary>The first items of every inner sequence, then the second items, and so on.</summary>
        [Pure]
        public static IEnumerable<T> FlattenByIndex<T>(this IEnumerable<IEnumerable<T>> source)
        {
            var enumerators = source.Select(items => items.GetEnumerator()).ToList();
            try
            {
                var any = true;
                while (any)
                {
                    any = false;
                    foreach (var e in enumerators)
                    {
                        if (e.MoveNext())
                        {
                            any = true;
                            yield return e.Current;
                        }
                    }
                }
            }
            finally
            {
                enumerators.ForEach(e => e.Dispose());
            }
        }

        /// <summary>Batches of at most size items.</summary>
        [Pure]
        public static IEnumerable<IReadOnlyList<T>> Split<T>(this IEnumerable<T> source, int size)
        {
            if (size <= 0)
                throw new ArgumentOutOfRangeException(nameof(size));

            var batch = new List<T>(size);
            foreach (var item in source)
            {
                batch.Add(item);
                if (batch.Count == size)
                {
                    yield return batch;
                    batch = new List<T>(size);
                }
            }

            if (batch.Count > 0)
                yield return batch;
        }

        /// <summary>The runs of items between separators; the separators themselves are dropped.</summary>
        [Pure]
        public static IEnumerable<IReadOnlyList<T>> Split<T>(this IEnumerable<T> source, Func<T, bool> isSeparator)
        {
            var part = new List<T>();
            foreach (var item in source)
            {
                if (isSeparator(item))
                {
                    yield return part;
                    part = new List<T>();
                }
                else
                {
                    part.Add(item);
                }
            }

            yield return part;
        }

        /// <summary>Runs of neighbouring items with the same key (a key may come back in a later run).</summary>
        [Pure]
        public static IEnumerable<IGrouping<TKey, T>> BatchBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var comparer = EqualityComparer<TKey>.Default;
            Batch<TKey, T>? batch = null;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (batch != null && !comparer.Equals(batch.Key, key))
                {
                    yield return batch;
                    batch = null;
                }

                batch ??= new Batch<TKey, T>(key);
                batch.Items.Add(item);
            }

            if (batch != null)
                yield return batch;
        }

        /// <summary>Batches that each start at an item matching startsBatch (the first batch may start without one).</summary>
        [Pure]
        public static IEnumerable<IReadOnlyList<T>> BatchOnNext<T>(this IEnumerable<T> source, Func<T, bool> startsBatch)
        {
            var batch = new List<T>();
            foreach (var item in source)
            {
                if (startsBatch(item) && batch.Count > 0)
                {
                    yield return batch;
                    batch = new List<T>();
                }

                batch.Add(item);
            }

            if (batch.Count > 0)
                yield return batch;
        }

        /// <summary>Pairs items by position; stops at the end of the shorter sequence.</summary>
        [Pure]
        public static IEnumerable<Tuple<T1, T2>> PairWith<T1, T2>(this IEnumerable<T1> source, IEnumerable<T2> other) =>
            source.Zip(other, Tuple.Create);

        /// <summary>Pairs every item with the item of other at the same position, or default when other is shorter.</summary>
        [Pure]
        public static IEnumerable<Tuple<T1, T2?>> PairWithOrDefault<T1, T2>(this IEnumerable<T1> source, IEnumerable<T2> other)
        {
            using var e = other.GetEnumerator();
            foreach (var item in source)
            {
                yield return Tuple.Create(item, e.MoveNext() ? e.Current : default);
            }
        }

        /// <summary>Keys may repeat: the last item of a key wins.</summary>
        [Pure]
        public static Dictionary<TKey, T> ToDictionarySafe<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
            source.ToDictionarySafe(keySelector, item => item);

        [Pure]
        public static Dictionary<TKey, TValue> ToDictionarySafe<T, TKey, TValue>(this IEnumerable<T> source, Func<T, TKey> keySelector, Func<T, TValue> valueSelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = new Dictionary<TKey, TValue>(comparer);
            foreach (var item in source)
                result[keySelector(item)] = valueSelector(item);
            return result;
        }

        [Pure]
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source) =>
            source.ToDictionary(kv => kv.Key, kv => kv.Value);

        [Pure]
        public static IDictionary<TKey, ICollection<T>> ToGroupedDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var result = new Dictionary<TKey, ICollection<T>>();
            foreach (var item in source)
                result.GetOrCreateNew(keySelector(item), () => new List<T>()).Add(item);
            return result;
        }

        [Pure]
        public static SortedSet<T> ToSortedSet<T>(this IEnumerable<T> source) => new SortedSet<T>(source);

        [Pure]
        public static SortedSet<TResult> ToSortedSet<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) =>
            new SortedSet<TResult>(source.Select(selector));

        [Pure]
        public static SortedDictionary<TKey, TValue> ToSortedDictionary<T, TKey, TValue>(this IEnumerable<T> source, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
        {
            var result = new SortedDictionary<TKey, TValue>();
            foreach (var item in source)
                result.Add(keySelector(item), valueSelector(item));
            return result;
        }

        [Pure]
        public static HashSet<TKey> ToHashSet<T, TKey>(this IEnumerable<T> source, Func<T, TKey> selector) => new HashSet<TKey>(source.Select(selector));

        [Pure]
        public static HashSet<TKey> ToHashSet<T, TKey>(this IEnumerable<T> source, Func<T, TKey> selector, IEqualityComparer<TKey> comparer) =>
            new HashSet<TKey>(source.Select(selector), comparer);

        [Pure]
        public static IReadOnlyList<T> ToReadOnly<T>(this IEnumerable<T> source) => source.ToList().AsReadOnly();

        /// <summary>A copy of the items, so the source may change while the copy is enumerated.</summary>
        [Pure]
        public static List<T> ShallowCopy<T>(this IEnumerable<T> source) => source.ToList();

        [Pure]
        public static IEnumerable<T> EnumerateShallowCopy<T>(this IEnumerable<T> source) => source.ToList();

        /// <summary>Every node, each before its children, depth first.</summary>
        [Pure]
        public static IEnumerable<T> TreePreorder<T>(this IEnumerable<T> roots, Func<T, IEnumerable<T>?> children)
        {
            foreach (var root in roots)
            {
                yield return root;
                foreach (var descendant in (children(root) ?? Enumerable.Empty<T>()).TreePreorder(children))
                    yield return descendant;
            }
        }

        /// <summary>Orders the items so each comes after the items it depends on; throws CyclicDependencyException on a cycle.</summary>
        public static IList<T> OrderByDependencies<T>(this IEnumerable<T> source, [InstantHandle] Func<T, IEnumerable<T>> getDependencies) =>
            new TopologicalSorter<T>(source.ToList(), getDependencies).Sort().ToList();

        //
        // Iteration
        //

        public static void ForEach<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static void ForEach<T>([InstantHandle] this IEnumerable<T> source, [InstantHandle] Action<T, int> action)
        {
            var index = 0;
            foreach (var item in source)
                action(item, index++);
        }

        /// <summary>Runs action on each item of a grid given as rows, with the item's row and column index.</summary>
        public static void ForEach<T>([InstantHandle] this IEnumerable<IEnumerable<T>> rows, [InstantHandle] Action<T, int, int> action)
        {
            var rowIndex = 0;
            foreach (var row in rows)
            {
                var columnIndex = 0;
                foreach (var item in row)
                    action(item, rowIndex, columnIndex++);
                rowIndex++;
            }
        }

        public static void ForEach<T1, T2>([InstantHandle] this IEnumerable<Tuple<T1, T2>> source, [InstantHandle] Action<T1, T2> action)
        {
            foreach (var pair in source)
                action(pair.Item1, pair.Item2);
        }

        /// <summary>Runs action on the items of both sequences pairwise, up to the end of the shorter one.</summary>
        public static void ForEach2<T1, T2>([InstantHandle] this IEnumerable<T1> source, [InstantHandle] IEnumerable<T2> other, [InstantHandle] Action<T1, T2> action)
        {
            foreach (var pair in source.PairWith(other))
                action(pair.Item1, pair.Item2);
        }

        /// <summary>
        /// Runs action for every pair of items, with their positions as x and y of a grid whose rows are the
        /// source items: the other item's position first (x), then the source item's (y), as 029's pivot
        /// table content grid (rows x columns) reads them.
        /// </summary>
        public static void ForEachCombinationWith<T1, T2>([InstantHandle] this IEnumerable<T1> source, [InstantHandle] IEnumerable<T2> other, [InstantHandle] Action<T1, T2, int, int> action)
        {
            var otherItems = other.ToList();
            var y = 0;
            foreach (var item in source)
            {
                for (var x = 0; x < otherItems.Count; x++)
                    action(item, otherItems[x], x, y);
                y++;
            }
        }

        //
        // Changing collections
        //

        public static void AddRange<T>(this ICollection<T> collection, [InstantHandle] IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                collection.Add(item);
        }

        public static void RemoveRange<T>(this ICollection<T> collection, [InstantHandle] IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                collection.Remove(item);
        }

        /// <summary>Empties the collection and fills it with items.</summary>
        public static void Init<T>(this ICollection<T> collection, [InstantHandle] IEnumerable<T> items)
        {
            // Read first: items may be computed from the collection itself.
            var newItems = items.ToList();
            collection.Clear();
            foreach (var item in newItems)
                collection.Add(item);
        }

        public static void ReplaceWith<T>(this ICollection<T> collection, [InstantHandle] IEnumerable<T> items) => collection.Init(items);

        /// <summary>Removes the matching items and returns how many were removed.</summary>
        public static int RemoveAll<T>(this ICollection<T> collection, [InstantHandle] Func<T, bool> predicate) =>
            collection.Extract(predicate).Count;

        public static int RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, [InstantHandle] Func<KeyValuePair<TKey, TValue>, bool> predicate) =>
            dictionary.Extract(predicate).Count;

        /// <summary>Removes the matching items and returns them.</summary>
        public static IReadOnlyList<T> Extract<T>(this ICollection<T> collection, [InstantHandle] Func<T, bool> predicate)
        {
            var extracted = collection.Where(predicate).ToList();
            foreach (var item in extracted)
                collection.Remove(item);
            return extracted;
        }

        public static IReadOnlyList<KeyValuePair<TKey, TValue>> Extract<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, [InstantHandle] Func<KeyValuePair<TKey, TValue>, bool> predicate)
        {
            var extracted = dictionary.Where(predicate).ToList();
            foreach (var pair in extracted)
                dictionary.Remove(pair.Key);
            return extracted;
        }

        /// <summary>Replaces every item with transform(item), in place.</summary>
        public static void TransformItems<T>(this ICollection<T> collection, [InstantHandle] Func<T, T> transform)
        {
            if (collection is IList<T> list)
            {
                for (var i = 0; i < list.Count; i++)
                    list[i] = transform(list[i]);
                return;
            }

            collection.Init(collection.Select(transform));
        }

        public static void Replace<T>(this IList<T> list, [InstantHandle] Func<T, T> transform) => list.TransformItems(transform);

        /// <summary>Replaces each occurrence of oldItem with newItem.</summary>
        public static void Replace<T>(this IList<T> list, T oldItem, T newItem)
        {
            var comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < list.Count; i++)
            {
                if (comparer.Equals(list[i], oldItem))
                    list[i] = newItem;
            }
        }

        public static void Replace<T>(this IList<T> list, [InstantHandle] Func<T, int, bool> predicate, [InstantHandle] Func<T, int, T> replacement)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i], i))
                    list[i] = replacement(list[i], i);
            }
        }

        /// <summary>Moves the item at index from to index to.</summary>
        public static void Move<T>(this IList<T> list, int from, int to)
        {
            var item = list[from];
            list.RemoveAt(from);
            list.Insert(to, item);
        }

        public static void RemoveLast<T>(this IList<T> list, int count)
        {
            for (var i = 0; i < count && list.Count > 0; i++)
                list.RemoveAt(list.Count - 1);
        }

        //
        // Dictionaries
        //

        public static TValue? GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        /// <summary>The value of key, or the default (null) when the key is absent.</summary>
        public static TValue? Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        public static TValue? Get<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        /// <summary>Dictionary is both kinds of dictionary; this overload settles the choice.</summary>
        public static TValue? Get<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        public static TValue? Get<TKey, TValue>(this System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        /// <summary>The item with the key, or the default (null) when no item has it.</summary>
        public static TItem? Get<TKey, TItem>(this System.Collections.ObjectModel.KeyedCollection<TKey, TItem> collection, TKey key) =>
            collection.Contains(key) ? collection[key] : default;

        public static TValue? GetStruct<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : struct =>
            dictionary.TryGetValue(key, out var value) ? value : null;

        public static TValue? GetStruct<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) where TValue : struct =>
            dictionary.TryGetValue(key, out var value) ? value : null;

        /// <summary>Dictionary is both kinds of dictionary; this overload settles the choice.</summary>
        public static TValue? GetStruct<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : struct =>
            dictionary.TryGetValue(key, out var value) ? value : null;

        /// <summary>The value of key; when absent, creates one, stores it and returns it.</summary>
        public static TValue GetOrCreateNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, [InstantHandle] Func<TKey, TValue> create)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = create(key);
                dictionary[key] = value;
            }

            return value;
        }

        public static TItem GetOrCreateNew<TKey, TItem>(this System.Collections.ObjectModel.KeyedCollection<TKey, TItem> collection, TKey key, [InstantHandle] Func<TKey, TItem> create)
        {
            if (collection.Contains(key))
                return collection[key];

            var item = create(key);
            collection.Add(item);
            return item;
        }

        public static TValue GetOrCreateNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, [InstantHandle] Func<TValue> create) =>
            dictionary.GetOrCreateNew(key, _ => create());

        public static TValue GetOrCreateNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new() =>
            dictionary.GetOrCreateNew(key, _ => new TValue());

        [Pure]
        public static IEnumerable<TKey> Keys<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs) => pairs.Select(kv => kv.Key);

        [Pure]
        public static IEnumerable<TValue> Values<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs) => pairs.Select(kv => kv.Value);

        /// <summary>The pairs with transformKey applied to their keys.</summary>
        [Pure]
        public static IEnumerable<KeyValuePair<TKey, TValue>> TransformKeys<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs, Func<TKey, TKey> transformKey) =>
            pairs.Select(kv => new KeyValuePair<TKey, TValue>(transformKey(kv.Key), kv.Value));

        /// <summary>Rewrites the keys in place; when two keys become equal, the later pair wins.</summary>
        public static void TransformKeys<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, [InstantHandle] Func<TKey, TKey> transformKey) =>
            dictionary.TransformKeysAndMergeValues(transformKey, (existing, moved) => moved);

        /// <summary>Rewrites the keys in place; values whose keys become equal are combined by merge (the earlier value first).</summary>
        public static void TransformKeysAndMergeValues<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, [InstantHandle] Func<TKey, TKey> transformKey, [InstantHandle] Func<TValue, TValue, TValue> merge) =>
            dictionary.TransformKeysAndMergeValues(kv => transformKey(kv.Key), merge);

        public static void TransformKeysAndMergeValues<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, [InstantHandle] Func<KeyValuePair<TKey, TValue>, TKey> transformKey, [InstantHandle] Func<TValue, TValue, TValue> merge)
        {
            var pairs = dictionary.ToList();
            dictionary.Clear();
            foreach (var pair in pairs)
            {
                var key = transformKey(pair);
                dictionary[key] = dictionary.TryGetValue(key, out var existing) ? merge(existing, pair.Value) : pair.Value;
            }
        }

        private sealed class Batch<TKey, T> : IGrouping<TKey, T>
        {
            public Batch(TKey key)
            {
                Key = key;
            }

            public TKey Key { get; }

            public List<T> Items { get; } = new List<T>();

            public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
