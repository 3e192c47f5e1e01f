/*
 * Lets async code await a ManualResetEventSlim. A one-shot thread-pool wait on the event's handle
 * completes a TaskCompletionSource, and a cancellation registration can cancel it first. Both
 * registrations are undone once the await ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public static class ManualResetEventExtensions
{
    public static Task WaitAsync(this ManualResetEventSlim resetEvent, CancellationToken cancellationToken)
    {
        // With an infinite timeout the wait never times out, so only the event or the token can
        // end it.
        return WaitAsync(resetEvent, Timeout.InfiniteTimeSpan, cancellationToken);
    }

    private static async Task WaitAsync(this ManualResetEventSlim resetEvent, TimeSpan timeout, CancellationToken cancellationToken)
    {
        if (resetEvent == null)
        {
            // A null event throws before any registration is made.
            throw new ArgumentNullException("resetEvent");
        }

        var tcs = new TaskCompletionSource<bool>();
        var wait = ThreadPool.RegisterWaitForSingleObject(resetEvent.WaitHandle, (state, timedOut) =>
        {
            if (timedOut)
            {
                tcs.TrySetCanceled();
            }
            else
            {
                tcs.TrySetResult(true);
            }
        }, tcs, timeout, true);

        // Whichever callback fires first decides the outcome, because the Try methods make the
        // later one a no-op. Cancellation makes the await throw TaskCanceledException.
        var cancel = cancellationToken.Register(() => tcs.TrySetCanceled());

        try
        {
            await tcs.Task.ConfigureAwait(false);
        }
        finally
        {
            wait.Unregister(null);
            cancel.Dispose();
        }
    }
}
