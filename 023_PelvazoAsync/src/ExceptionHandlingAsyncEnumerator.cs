/*
 * Wraps an async enumerator so that a TException thrown while advancing goes to the callback and
 * the advance is retried; Current and disposal pass straight through.
 */
namespace Pelvazo.Async
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    class ExceptionHandlingAsyncEnumerator<T, TException> : IAsyncEnumerator<T>
        where TException : Exception
    {
        private readonly IAsyncEnumerator<T> _enumerator;
        private readonly Action<TException> _exceptionCallback;

        public ExceptionHandlingAsyncEnumerator(IAsyncEnumerator<T> enumerator, Action<TException> callback)
        {
            _enumerator = enumerator;
            _exceptionCallback = callback;
        }

        public async ValueTask<bool> MoveNextAsync()
        {
            // Only a caught TException leads to a retry; any other exception, or one thrown by the
            // callback, leaves the loop and reaches the caller.
            while(true)
            {
                try
                {
                    return await _enumerator.MoveNextAsync().ConfigureAwait(false);
                }
                catch(TException ex)
                {
                    _exceptionCallback(ex);
                }
            }
        }

        public T Current => _enumerator.Current;

        public ValueTask DisposeAsync() => _enumerator.DisposeAsync();
    }
}
