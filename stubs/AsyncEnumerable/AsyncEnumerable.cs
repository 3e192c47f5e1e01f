// Stand-in for the Dasync AsyncEnumerator package (not served here), written from this code base's uses: an async
// sequence whose items a producer function hands over one at a time through AsyncEnumerator<T>.Yield.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dasync.Collections
{
    /// <summary>An async sequence produced by a function; each enumeration runs the function afresh.</summary>
    public class AsyncEnumerable<T> : IAsyncEnumerable<T>
    {
        private readonly Func<AsyncEnumerator<T>.Yield, Task> _enumerationFunction;

        public AsyncEnumerable(Func<AsyncEnumerator<T>.Yield, Task> enumerationFunction)
        {
            _enumerationFunction = enumerationFunction ?? throw new ArgumentNullException(nameof(enumerationFunction));
        }

        public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
            => new AsyncEnumerator<T>(_enumerationFunction, cancellationToken);
    }

    /// <summary>
    /// Runs the producer function on the first MoveNextAsync; the producer is suspended in each
    /// <see cref="Yield.ReturnAsync"/> until the consumer asks for the next item. Disposing before the end cancels
    /// <see cref="Yield.CancellationToken"/>, makes the suspended ReturnAsync throw so the producer unwinds, and waits
    /// for it.
    /// </summary>
    public sealed class AsyncEnumerator<T> : IAsyncEnumerator<T>
    {
        private readonly Func<Yield, Task> _enumerationFunction;
        private readonly CancellationTokenSource _cancellation;
        private readonly Yield _yield;
        private TaskCompletionSource<bool> _itemReady;
        private TaskCompletionSource<bool> _resume;
        private Task _producer;
        private bool _finished;
        private bool _disposed;

        public AsyncEnumerator(Func<Yield, Task> enumerationFunction, CancellationToken cancellationToken = default)
        {
            _enumerationFunction = enumerationFunction ?? throw new ArgumentNullException(nameof(enumerationFunction));
            _cancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _yield = new Yield(this);
        }

        public T Current { get; private set; }

        public async ValueTask<bool> MoveNextAsync()
        {
            if (_disposed) throw new ObjectDisposedException(nameof(AsyncEnumerator<T>));
            if (_finished) return false;

            _itemReady = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (_producer == null)
                _producer = RunProducer();
            else
                _resume.TrySetResult(true);

            try
            {
                if (await _itemReady.Task.ConfigureAwait(false))
                    return true;
            }
            catch
            {
                _finished = true;
                throw;
            }
            _finished = true;
            Current = default;
            return false;
        }

        private async Task RunProducer()
        {
            try
            {
                await _enumerationFunction(_yield).ConfigureAwait(false);
                _itemReady.TrySetResult(false);
            }
            catch (Exception ex)
            {
                _itemReady.TrySetException(ex);
            }
        }

        private Task HandOver(T item)
        {
            _cancellation.Token.ThrowIfCancellationRequested();
            Current = item;
            _resume = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _itemReady.TrySetResult(true);
            return _resume.Task;
        }

        public async ValueTask DisposeAsync()
        {
            if (_disposed) return;
            _disposed = true;
            if (_producer != null && !_finished)
            {
                _cancellation.Cancel();
                _resume?.TrySetException(new OperationCanceledException(_cancellation.Token));
                // RunProducer never faults: a failure while unwinding lands on the item hand-off nobody waits for.
                await _producer.ConfigureAwait(false);
            }
            _cancellation.Dispose();
        }

        /// <summary>What the producer function uses to hand over items.</summary>
        public sealed class Yield
        {
            private readonly AsyncEnumerator<T> _enumerator;

            internal Yield(AsyncEnumerator<T> enumerator)
            {
                _enumerator = enumerator;
            }

            /// <summary>Cancelled when the consumer's token is, or when the enumerator is disposed before the end.</summary>
            public CancellationToken CancellationToken => _enumerator._cancellation.Token;

            /// <summary>Hands the item to the consumer; completes when the consumer asks for the next one.</summary>
            public Task ReturnAsync(T item) => _enumerator.HandOver(item);
        }
    }
}
