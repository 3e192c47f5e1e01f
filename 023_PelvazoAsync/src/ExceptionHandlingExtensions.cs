/*
 * Adds an async-sequence operator that reports matching errors to a callback and keeps
 * enumerating.
 */
namespace Pelvazo.Async
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ExceptionHandlingExtensions
    {
        /// <summary>
        /// Every enumeration wraps a fresh source enumerator and passes its cancellation token
        /// through.
        /// </summary>
        public static IAsyncEnumerable<T> OnError<T, TException>(this IAsyncEnumerable<T> source, Action<TException> callback)
            where TException : Exception
            => AsyncEnumerable.Create(ct => new ExceptionHandlingAsyncEnumerator<T, TException>(source.GetAsyncEnumerator(ct), callback));
    }
}
