/*
 * Runs a function on a dedicated thread and polls it until it finishes, a caller check asks to
 * stop, or time runs out. Only a completed run returns true along with the result; the other
 * outcomes return false with a default result.
 */
using System;
using System.Threading;

namespace Pelvazo.Threading;

public static class SynchronusWork {
    public static bool PerformSynchronousWorkWithTimeout<T>(Func<T> action, Func<bool>? shouldTriggerAbortPollingAction, int timeOut, int pollingInterval, out T result) {
        T tempResult = default;
        Exception threadException = null;
        var thread = new Thread(() => {
            try {
                tempResult = action();
            }
            catch (ThreadAbortException) {
                //no-op
            }
            catch (Exception ex) {
                threadException = ex;
            }
        });
        thread.Start();
        var counter = 0;
        // A timeOut of zero or less means no limit. Otherwise counter grows by pollingInterval per
        // sleep, so a timeOut of 1000 with a pollingInterval of 100 allows about ten polls.
        while (thread.IsAlive && (timeOut <= 0 || counter < timeOut)) {
            Thread.Sleep(pollingInterval);
            if (shouldTriggerAbortPollingAction != null && shouldTriggerAbortPollingAction()) {
                if (thread.ThreadState != ThreadState.AbortRequested) {
                    // Thread.Abort throws PlatformNotSupportedException on .NET Core and later.
                    // That exception is swallowed, so on those runtimes the worker thread keeps
                    // running.
                    try { thread.Abort(); } catch (PlatformNotSupportedException) { }
                    result = default;
                    return false;
                }
            }

            if (timeOut > 0) {
                counter += pollingInterval;
            }
        }

        if (thread.IsAlive) {
            try { thread.Abort(); } catch (PlatformNotSupportedException) { }
            result = default;
            return false;
        }

        if (threadException != null) {
            // An exception from the function is rethrown on the caller's thread.
            throw threadException;
        }

        result = tempResult;
        return true;
    }
}
