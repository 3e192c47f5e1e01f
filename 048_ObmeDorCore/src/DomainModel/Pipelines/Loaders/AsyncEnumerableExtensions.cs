/*
 * Exposes an async sequence as a synchronous one by blocking the calling thread on every step.
 */
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public static class AsyncEnumerableExtensions
{
    public static IEnumerable<T> ToBlockingEnumerable<T>(this IAsyncEnumerable<T> data,
        CancellationToken cancellationToken)
    {
        // Being an iterator, nothing here runs until the first MoveNext, and the finally block
        // runs on completion, on an exception or when the consumer disposes early.
        var enumerator = data.GetAsyncEnumerator(cancellationToken);
        try
        {
            while (enumerator.MoveNextAsync().AsTask().GetAwaiter().GetResult())
                yield return enumerator.Current;
        }
        finally
        {
            //Ensure we clean up the enumerator
            enumerator.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
