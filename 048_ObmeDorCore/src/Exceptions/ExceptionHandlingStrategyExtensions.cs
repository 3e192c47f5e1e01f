/*
 * Routes the synchronous and non-generic callers onto the strategy's generic TryExecuteAsync, so
 * every overload ends in that one method.
 */
namespace ObmeDor.Core.Exceptions
{
    public static class ExceptionHandlingStrategyExtensions
    {
        /// <summary>
        /// Blocks the calling thread until the strategy finishes; the action runs synchronously
        /// inside the Task.FromResult wrapper.
        /// </summary>
        public static T TryExecute<T>(this IExceptionHandlingStrategy strategy, Func<T> action) =>
            strategy.TryExecuteAsync(() => Task.FromResult(action.Invoke())).ConfigureAwait(false).GetAwaiter().GetResult();

        public static void TryExecute(this IExceptionHandlingStrategy strategy, Action action) =>
            strategy.TryExecute<Task>(() =>
            {
                action.Invoke();
                return Task.CompletedTask;
            });

        public static Task TryExecuteAsync(this IExceptionHandlingStrategy strategy, Func<Task> action) =>
            strategy.TryExecuteAsync(async () =>
            {
                await action.Invoke().ConfigureAwait(false);
                return 0;
            });
    }
}
