/*
 * Static helpers that build, query and unwrap Maybe<T> values, and that lift sequences,
 * dictionaries and delegates into them. Most paths end in MaybeEx.Maybe, which turns null into the
 * empty case. So a null element, stored value or function result is treated the same as a missing
 * one. Unwrapping goes through Maybe<T>.Match, which runs one of two callbacks, and SelectMaybe,
 * Where, Or and OrMaybe are all built on it. The FirstOrNone, LastOrNone, SingleOrNoneIfMore and
 * GetMaybe helpers throw ArgumentNullException for a null source, predicate, dictionary or key as
 * soon as they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
namespace Pelvazo.Collections
{
    public static class Maybe
    {
        /// <summary>
        /// Uses the constructor with a false flag rather than MaybeEx.Maybe, so emptiness does not
        /// depend on what default(T) is.
        /// </summary>
        [Pure]
        public static Maybe<T> None<T>()
        {
            return new Maybe<T>(default(T), false);
        }

        [Pure]
        public static Maybe<T> From<T>(T value)
        {
            // Same as value.Maybe(): null gives None.
            return MaybeEx.Maybe(value);
        }

        /// <summary>
        /// Runs source once, and a null result gives None as From would. An exception is caught
        /// only when shouldIgnoreException is absent or returns true. Then doOnError sees it and
        /// None comes back. When the filter returns false, the exception propagates and doOnError
        /// is not called.
        /// </summary>
        [Pure]
        public static Maybe<T> Try<T>([InstantHandle] Func<T> source, [InstantHandle] Func<Exception, bool>? shouldIgnoreException = null, [InstantHandle] Action<Exception>? doOnError = null)
        {
            try
            {
                return MaybeEx.Maybe(source());
            }
            catch (Exception e) when (shouldIgnoreException?.Invoke(e) ?? true)
            {
                doOnError?.Invoke(e);
                return None<T>();
            }
        }

        /// <summary>
        /// The throwing lambda runs only when the maybe is empty, but the caller builds the
        /// exception object either way.
        /// </summary>
        [Pure]
        public static T OrThrow<T>(this Maybe<T> source, Exception exception)
        {
            return source.Or(() => throw exception);
        }
        
        [Pure]
        public static T? OrNull<T>(this Maybe<T> source) where T : class
        {
            return source.Value;
        }

        /// <summary>
        /// Lifts a present value to T? and maps the empty case to null, so a struct maybe can flow
        /// into nullable-typed code.
        /// </summary>
        [Pure]
        public static T? OrNullable<T>(this Maybe<T> source) where T : struct
        {
            return source.Match(v => (T ?)v, () => null);
        }
        
        /// <summary>
        /// noneResult is computed before the call whether or not the maybe is empty; it is wrapped
        /// in a lambda to reuse the two-callback Match.
        /// </summary>
        [Pure]
        public static TResult Match<T, TResult>(this Maybe<T> source, [InstantHandle] Func<T, TResult> some, TResult noneResult)
        {
            return source.Match(some, () => noneResult);
        }

        //
        // FirstOrNone
        //

        [Pure]
        public static Maybe<T> FirstOrNone<T>(this IEnumerable<T> source)
        {
            // These helpers are not iterators, so the argument checks throw at the call, not on
            // first enumeration.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            using var e = source.GetEnumerator();
            
            // Only the first item is read, and a null first item also gives None. So for [null,
            // "b"] the result is empty, not "b".
            return e.MoveNext() ? MaybeEx.Maybe(e.Current) : None<T>();
        }

        /// <summary>
        /// FirstOrDefault returns null both for an empty sequence and for a null first element, so
        /// both give an empty result; otherwise MaybeEx.Maybe turns the T? into Maybe&lt;T&gt;.
        /// </summary>
        [Pure]
        public static Maybe<T> FirstOrNone<T>(this IEnumerable<T?> source) where T : struct
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            return MaybeEx.Maybe(source.FirstOrDefault());
        }

        [Pure]
        public static Maybe<T> FirstOrNone<T>(this IEnumerable<T> source, [InstantHandle]Func<T, bool> predicate)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));

            // Where is lazy, so the predicate runs only until the first match; if that match is
            // null the result is None and later matches are not tried.
            using var e = source.Where(predicate).GetEnumerator();

            return e.MoveNext() ? MaybeEx.Maybe(e.Current) : None<T>();
        }

        //
        // LastOrNone
        //

        [Pure]
        public static Maybe<T> LastOrNone<T>(this IEnumerable<T> source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Enumerable.Reverse buffers the whole sequence before yielding anything, so all of
            // source is read; a null last element gives None.
            return source.Reverse().FirstOrNone();
        }

        [Pure]
        public static Maybe<T> LastOrNone<T>(this IEnumerable<T?> source) where T : struct
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // LastOrDefault cannot tell an empty sequence from a null last element; both end as
            // None.
            return MaybeEx.Maybe(source.LastOrDefault());
        }

        [Pure]
        public static Maybe<T> LastOrNone<T>(this IEnumerable<T> source, [InstantHandle]Func<T, bool> predicate)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));

            // The predicate is tried from the end of the buffered copy. For [1, 2, 3] with x => x
            // < 3, it tests 3, then 2, and returns 2.
            return source.Reverse().FirstOrNone(predicate);
        }

        //
        // SingleOrNoneIfMore
        //

        [Pure]
        public static Maybe<T> SingleOrNoneIfMore<T>(this IEnumerable<T> source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Reads at most two items. None are present or a second one exists gives None, so [5]
            // yields 5 while [] and [5, 6] yield None. A lone null item gives None too.
            using var e = source.GetEnumerator();

            if (!e.MoveNext())
            {
                return None<T>();
            }

            var result = e.Current;
            
            return e.MoveNext() ? None<T>() : MaybeEx.Maybe(result);
        }
        
        [Pure]
        public static Maybe<T> SingleOrNoneIfMore<T>(this IEnumerable<T> source, [InstantHandle]Func<T, bool> predicate)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));

            // The predicate runs until a second match turns up, so a sequence with exactly one
            // match is scanned to its end.
            using var e = source.Where(predicate).GetEnumerator();

            if (!e.MoveNext())
            {
                return None<T>();
            }

            var result = e.Current;
            
            return e.MoveNext() ? None<T>() : MaybeEx.Maybe(result);
        }

        //
        // GetMaybe
        //

        [Pure]
        public static Maybe<TValue> GetMaybe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            // For a value-type key this test is always false; for a reference key it rejects null
            // here, whatever the dictionary implementation would do with one.
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            // A key stored with a null value gives None, the same as a missing key.
            return dictionary.TryGetValue(key, out var value)
                ? MaybeEx.Maybe(value)
                : None<TValue>();
        }

        /// <summary>
        /// For Nullable values, a key mapped to null also gives None; a present value is unwrapped
        /// to TValue.
        /// </summary>
        [Pure]
        public static Maybe<TValue> GetMaybe<TKey, TValue>(this IDictionary<TKey, TValue?> dictionary, TKey key) where TValue : struct
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            if (key == null)
                throw new ArgumentNullException(nameof(key));

            return dictionary.TryGetValue(key, out var value)
                ? MaybeEx.Maybe(value)
                : None<TValue>();
        }

        [Pure]
        public static Maybe<TValue> GetMaybe<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            if (key == null)
                throw new ArgumentNullException(nameof(key));

            // Looks the key up twice, with ContainsKey and then the indexer; a null stored value
            // still gives None.
            return dictionary.ContainsKey(key)
                ? MaybeEx.Maybe(dictionary[key])
                : None<TValue>();
        }

        [Pure]
        public static Maybe<TValue> GetMaybe<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue?> dictionary, TKey key) where TValue : struct
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            if (key == null)
                throw new ArgumentNullException(nameof(key));

            return dictionary.ContainsKey(key)
                ? MaybeEx.Maybe(dictionary[key])
                : None<TValue>();
        }

        /// <summary>
        /// Dictionary implements both IDictionary and IReadOnlyDictionary. Without these overloads,
        /// a call on a Dictionary would match both interface versions and fail to compile as
        /// ambiguous.
        /// </summary>
        [Pure]
        public static Maybe<TValue> GetMaybe<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TKey : notnull
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            if (key == null)
                throw new ArgumentNullException(nameof(key));

            return dictionary.TryGetValue(key, out var value)
                ? MaybeEx.Maybe(value)
                : None<TValue>();
        }

        [Pure]
        public static Maybe<TValue> GetMaybe<TKey, TValue>(this Dictionary<TKey, TValue?> dictionary, TKey key) where TValue : struct where TKey : notnull
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            if (key == null)
                throw new ArgumentNullException(nameof(key));

            return dictionary.TryGetValue(key, out var value)
                ? MaybeEx.Maybe(value)
                : None<TValue>();
        }
        
        //
        // Values
        //

        [Pure]
        public static IEnumerable<T> Values<T>(this IEnumerable<Maybe<T>> maybeValues)
        {
            if (maybeValues == null)
                throw new ArgumentNullException(nameof(maybeValues));

            // Each maybe is flattened as a sequence of its value; SelectMany is deferred, so
            // maybeValues is read only when the result is enumerated.
            return maybeValues.SelectMany(maybe => maybe);
        }

        /// <summary>
        /// The values of the given maybes, in order, empty ones left out (071's diagnostics list its lines so).
        /// </summary>
        [Pure]
        public static IEnumerable<T> Values<T>(params Maybe<T>[] maybeValues) => maybeValues.Values();

        //
        // WhenAll
        //

        [Pure]
        public static Maybe<IEnumerable<T>> WhenAll<T>(this IEnumerable<Maybe<T>> maybes)
        {
            // ToArray reads the input once, so the All check and the later flattening see the same
            // items.
            var all = maybes.ToArray();
            // For [Some 1, None] this returns None; an empty input passes the check and goes on to
            // wrap an empty sequence.
            if (!(all.All(m => m.HasValue)))
            {
                return None<IEnumerable<T>>();
            }

            // SelectMany over the array is lazy, so values are pulled from the stored maybes when
            // the result is enumerated.
            return MaybeEx.Maybe(all.SelectMany(m => m));
        }

        [Pure]
        public static Maybe<TOut> WhenAll<T1, T2, TOut>(this (Maybe<T1>, Maybe<T2>) maybes, [InstantHandle] Func<T1, T2, TOut> func)
        {
            // func runs only when both values are present, and its result passes through
            // MaybeEx.Maybe, so a null result also gives None. The three- to six-item versions
            // below follow the same rule.
            var (m1, m2) = maybes;
            if (!m1.HasValue || !m2.HasValue)
            {
                return None<TOut>();
            }

            return MaybeEx.Maybe(func(m1.Value, m2.Value));
        }

        [Pure]
        public static Maybe<TOut> WhenAll<T1, T2, T3, TOut>(this (Maybe<T1>, Maybe<T2>, Maybe<T3>) maybes, [InstantHandle] Func<T1, T2, T3, TOut> func)
        {
            var (m1, m2, m3) = maybes;
            if (!m1.HasValue || !m2.HasValue || !m3.HasValue)
            {
                return None<TOut>();
            }

            return MaybeEx.Maybe(func(m1.Value, m2.Value, m3.Value));
        }

        /// <summary>
        /// Same as the tuple form, for callers passing the three maybes as separate arguments.
        /// </summary>
        [Pure]
        public static Maybe<TOut> WhenAll<T1, T2, T3, TOut>(Maybe<T1> m1, Maybe<T2> m2, Maybe<T3> m3, [InstantHandle] Func<T1, T2, T3, TOut> func)
        {
            return (m1, m2, m3).WhenAll(func);
        }

        [Pure]
        public static Maybe<TOut> WhenAll<T1, T2, T3, T4, TOut>(this (Maybe<T1>, Maybe<T2>, Maybe<T3>, Maybe<T4>) maybes, [InstantHandle] Func<T1, T2, T3, T4, TOut> func)
        {
            var (m1, m2, m3, m4) = maybes;
            if (!m1.HasValue || !m2.HasValue || !m3.HasValue || !m4.HasValue)
            {
                return None<TOut>();
            }

            return MaybeEx.Maybe(func(m1.Value, m2.Value, m3.Value, m4.Value));
        }

        [Pure]
        public static Maybe<TOut> WhenAll<T1, T2, T3, T4, T5, TOut>(this (Maybe<T1>, Maybe<T2>, Maybe<T3>, Maybe<T4>, Maybe<T5>) maybes, [InstantHandle] Func<T1, T2, T3, T4, T5, TOut> func)
        {
            var (m1, m2, m3, m4, m5) = maybes;
            if (!m1.HasValue || !m2.HasValue || !m3.HasValue || !m4.HasValue || !m5.HasValue)
            {
                return None<TOut>();
            }

            return MaybeEx.Maybe(func(m1.Value, m2.Value, m3.Value, m4.Value, m5.Value));
        }

        [Pure]
        public static Maybe<TOut> WhenAll<T1, T2, T3, T4, T5, T6, TOut>(this (Maybe<T1>, Maybe<T2>, Maybe<T3>, Maybe<T4>, Maybe<T5>, Maybe<T6>) maybes, [InstantHandle] Func<T1, T2, T3, T4, T5, T6, TOut> func)
        {
            var (m1, m2, m3, m4, m5, m6) = maybes;
            if (!m1.HasValue || !m2.HasValue || !m3.HasValue || !m4.HasValue || !m5.HasValue || !m6.HasValue)
            {
                return None<TOut>();
            }

            return MaybeEx.Maybe(func(m1.Value, m2.Value, m3.Value, m4.Value, m5.Value, m6.Value));
        }

        //
        // LINQ extensions
        //
        [Pure]
        public static Maybe<T2> SelectMaybe<T2, T>(this Maybe<T> maybe, [InstantHandle] Func<T, Maybe<T2>> select)
        {
            if (select == null)
                throw new ArgumentNullException(nameof(select));

            // select runs only for a present value and its maybe is returned; the method group
            // None<T2> serves as the empty-case callback.
            return maybe.Match(select, None<T2>);
        }

        /// <summary>
        /// Another name for SelectMaybe.
        /// </summary>
        [Pure]
        public static Maybe<T2> Bind<T, T2>(this Maybe<T> maybe, [InstantHandle] Func<T, Maybe<T2>> bind)
        {
            return maybe.SelectMaybe(bind);
        }

        /// <summary>The items select gives for the value; none when the maybe is empty.</summary>
        [Pure]
        public static IEnumerable<TResult> Using<T, TResult>(this Maybe<T> maybe, Func<T, IEnumerable<TResult>> select)
        {
            return maybe.SelectMany(select);
        }

        [Pure]
        public static Maybe<T> Where<T>(this Maybe<T> maybe, [InstantHandle] Func<T, bool> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));

            // A present value failing the predicate becomes None; an empty maybe stays empty
            // without calling predicate.
            return maybe.SelectMaybe(v => predicate(v) ? MaybeEx.Maybe(v) : None<T>());
        }

        //
        // Do
        //

        public static Task DoAsync<T>(this Maybe<T> maybe, [InstantHandle] Func<T, Task>? some = null, [InstantHandle] Func<Task>? none = null)
        {
            // A missing callback is replaced by one returning the completed Task.FromResult(0), so
            // the returned task can be awaited whichever callbacks were given.
            return maybe.Match(some ?? (_ => Task.FromResult(0)), none ?? (() => Task.FromResult(0)));
        }

        //
        // Or
        //

        [Pure]
        public static T Or<T>(this Maybe<T> maybe, T elseValue)
        {
            // elseValue is computed by the caller even when the maybe has a value; the Func
            // overload below defers it.
            return maybe.Or(() => elseValue);
        }

        [Pure]
        public static T Or<T>(this Maybe<T> maybe, [InstantHandle] Func<T> elseValue)
        {
            if (elseValue == null)
                throw new ArgumentNullException(nameof(elseValue));

            // v => v unwraps a present value, and elseValue is Match's empty-case callback.
            return maybe.Match(v => v, elseValue);
        }

        [Pure]
        public static Maybe<T> OrMaybe<T>(this Maybe<T> maybe, Maybe<T> elseMaybe)
        {
            // A present value is re-wrapped through MaybeEx.Maybe; otherwise elseMaybe, already
            // built by the caller, is returned.
            return maybe.Match(MaybeEx.Maybe, () => elseMaybe);
        }

        [Pure]
        public static Maybe<T> OrMaybe<T>(this Maybe<T> maybe, [InstantHandle] Func<Maybe<T>> elseMaybe)
        {
            if (elseMaybe == null)
                throw new ArgumentNullException(nameof(elseMaybe));

            // Here the fallback maybe is produced by calling elseMaybe, and only when the source
            // is empty.
            return maybe.Match(MaybeEx.Maybe, elseMaybe);
        }
    }
}
