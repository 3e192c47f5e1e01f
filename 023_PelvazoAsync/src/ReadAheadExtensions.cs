using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Async
{
    /// <summary>
    /// Reads an async sequence ahead of its consumer (written from 068's DataSourceProxyDataEnumerator, which reads a
    /// data-source process's batches ahead while the rows of the current one are deserialized).
    /// </summary>
    public static class ReadAheadExtensions
    {
        /// <summary>
        /// Enumerates <paramref name="source"/> in the background, keeping up to <paramref name="count"/> items
        /// buffered; yields them in order and rethrows the source's failure where it happened in the sequence.
        /// </summary>
        public static async IAsyncEnumerable<T> ReadAhead<T>(this IAsyncEnumerable<T> source, int count,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            using var stop = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var space = new SemaphoreSlim(count, count);
            var available = new SemaphoreSlim(0);
            var items = new ConcurrentQueue<T>();
            Exception error = null;
            var producer = Task.Run(async () =>
            {
                try
                {
                    await foreach (var item in source.WithCancellation(stop.Token).ConfigureAwait(false))
                    {
                        await space.WaitAsync(stop.Token).ConfigureAwait(false);
                        items.Enqueue(item);
                        available.Release();
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    // One release more than there are items: the end of the sequence.
                    available.Release();
                }
            });
            try
            {
                while (true)
                {
                    await available.WaitAsync(cancellationToken).ConfigureAwait(false);
                    if (!items.TryDequeue(out var item))
                    {
                        if (error != null)
                            ExceptionDispatchInfo.Capture(error).Throw();
                        yield break;
                    }
                    space.Release();
                    yield return item;
                }
            }
            finally
            {
                stop.Cancel();
                try
                {
                    await producer.ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }
    }
}
