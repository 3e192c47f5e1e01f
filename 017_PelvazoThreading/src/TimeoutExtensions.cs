/*
 * Waits for a task for a limited time using an IDelayer and throws TaskTimedOutException if it
 * does not finish in time. The int overloads convert milliseconds to a TimeSpan, and the shorter
 * forms pass CancellationToken.None. All waiting therefore goes through the WaitAsync helper in
 * the four-argument overloads.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;

namespace Pelvazo.Threading;

public static class TimeoutExtensions
{
    public static Task TimeoutAfter(this Task task, IDelayer delayer, int millisecondsTimeout) {
        // For example, 1500 becomes a TimeSpan of 1.5 seconds.
        return TimeoutAfter(task, delayer, TimeSpan.FromMilliseconds(millisecondsTimeout));
    }

    public static Task TimeoutAfter(this Task task, IDelayer delayer, TimeSpan millisecondsTimeout){
        return TimeoutAfter(task, delayer, millisecondsTimeout, CancellationToken.None);
    }

    public static async Task TimeoutAfter(this Task task, IDelayer delayer, TimeSpan millisecondsTimeout, CancellationToken cancellationToken){
        // WaitAsync reports success as a bool, and false turns into TaskTimedOutException. Nothing
        // here stops the original task.
        var success = await task.WaitAsync(delayer, millisecondsTimeout, cancellationToken).ConfigureAwait(false);
        if (success) return;
        throw new TaskTimedOutException();
    }

    public static Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, IDelayer delayer, int millisecondsTimeout)
    {
        return TimeoutAfter(task, delayer, TimeSpan.FromMilliseconds(millisecondsTimeout));
    }

    public static Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, IDelayer delayer, TimeSpan millisecondsTimeout){
        return TimeoutAfter(task, delayer, millisecondsTimeout, CancellationToken.None);
    }
        
    public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, IDelayer delayer, TimeSpan millisecondsTimeout, CancellationToken cancellationToken){
        var success = await task.WaitAsync(delayer, millisecondsTimeout, cancellationToken).ConfigureAwait(false);
        // Awaiting the task again yields its result, or rethrows its exception if it faulted.
        if (success) return await task.ConfigureAwait(false);
        throw new TaskTimedOutException();
    }
}
