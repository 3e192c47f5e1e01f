/*
 * SelectMany overloads in the shape C# query syntax looks for, so from-clauses over Maybe values
 * chain through SelectMaybe and stop at the first empty one.
 */
using System;

namespace Pelvazo.Collections.MaybeLinq
{
    public static class MaybeLinqExtensions
    {
        public static Maybe<TResult> SelectMany<TSource, TResult>(this Maybe<TSource> source, Func<TSource, Maybe<TResult>> f)
        {
            return source.SelectMaybe(f);
        }

        public static Maybe<TResult> SelectMany<TSource, TCollection, TResult>(this Maybe<TSource> source, Func<TSource, Maybe<TCollection>> f, Func<TSource, TCollection, TResult> g)
        {
            return source.SelectMaybe(s => f(s).Select(t => g(s, t)));
        }
    }
}
