/*
 * Runs work through the retry runner. When the runner gives up with
 * RetryableOperationFailedException, the underlying cause is rethrown instead of the wrapper.
 */
using System.Runtime.ExceptionServices;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Exceptions
{
    public static class RetryableOperationRunnerExtensions
    {
        public static T RunAndThrowLastExceptionOnFailure<T>(this IRetryableOperationRunner runner, Func<T> func) =>
            Run(() => runner.RunWithRetry(func));

        public static void RunAndThrowLastExceptionOnFailure(this IRetryableOperationRunner runner, Action action) =>
            Run(() =>
            {
                runner.RunWithRetry(action);
                return 0;
            });

        public static T RunAndThrowLastExceptionOnFailure<T>(this IRetryableOperationRunner runner, Func<T> func, Action runOnRetry) =>
            Run(() => runner.RunWithRetry(func, runOnRetry));

        private static T Run<T>(Func<T> run)
        {
            try
            {
                return run.Invoke();
            }
            catch (RetryableOperationFailedException e)
            {
                // With no inner exception, the wrapper itself is rethrown. An AggregateException
                // is flattened and its last inner exception is used: for failures A then B, B is
                // thrown.
                var innerException = e.InnerException ?? e;
                if (innerException is AggregateException ae)
                    innerException = ae.Flatten().InnerExceptions.Last();
                // Capture keeps the cause's original stack trace. The throw after it is never
                // reached, but the language needs it because it cannot see that Throw never
                // returns.
                ExceptionDispatchInfo.Capture(innerException).Throw();
                throw;
            }
        }
    }
}
