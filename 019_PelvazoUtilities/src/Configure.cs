/*
 * Composes retry policies as layers of decorators over a base that retries everything, and runs
 * actions under them. Each rule wraps the strategy built so far. CreateOperation then builds a
 * fresh chain of operations for one run, with the last-added rule outermost, and each layer's
 * HandleError first asks the layer inside it and then adjusts that decision. Run calls the action,
 * records each failure in the one exception list at the base, asks the outermost layer for a
 * RetryDelay and waits on it. It loops until success, give-up or cancellation. Counters live in
 * each run's chain, so one strategy can serve many runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Serilog;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Builds retry strategies and runs operations under them. Plain static methods, so "using
    /// static" imports them as simple names; RetryStrategyExtensions offers them for chaining. Configure.Retry retries every error
    /// at once and for ever; each further call wraps the strategy so far with one more rule, e.g.
    /// Configure.Retry.On&lt;IOException&gt;().Delay(TimeSpan.FromSeconds(1), delayer).GiveUpAfter(3).
    /// </summary>
    public static class Configure
    {
        /// <summary>
        /// A new base is returned on every read; its exception list lives in each operation, not in
        /// the strategy.
        /// </summary>
        public static IRetryStrategy Retry => new RetryStrategy();

        //
        // Which exceptions are retried; any other exception is thrown at once.
        //

        public static IRetryStrategy When(IRetryStrategy strategy, Func<Exception, bool> isRetryable) =>
            Decorate(strategy, (inner, exception) => isRetryable(exception) ? inner.HandleError(exception) : RetryDelay.GiveUp(exception));

        /// <summary>
        /// An exception of another type counts as not retryable. As with every non-retryable
        /// exception in When, the run gives up with that exception at once, without asking the
        /// inner layers.
        /// </summary>
        public static IRetryStrategy When<TException>(IRetryStrategy strategy, Func<TException, bool> isRetryable) where TException : Exception =>
            strategy.When(exception => exception is TException typed && isRetryable(typed));

        /// <summary>Exceptions matching condition are retried as configure sets up; the rest as further ElseWhen/Else clauses say.</summary>
        public static IConditionalRetryStrategy When(IRetryStrategy strategy, Func<Exception, bool> condition, Func<IRetryStrategy, IRetryStrategy> configure) =>
            new ConditionalRetryStrategy(strategy, condition, configure);

        /// <summary>Exceptions that no clause matched are thrown at once.</summary>
        public static IRetryStrategy ElseThrow(IConditionalRetryStrategy strategy) =>
            strategy.Else(retry => retry.When(_ => false));

        /// <summary>
        /// Matches with is, so derived types count too: On&lt;IOException&gt; also retries a
        /// FileNotFoundException.
        /// </summary>
        public static IRetryStrategy On<TException>(IRetryStrategy strategy) where TException : Exception =>
            strategy.When(exception => exception is TException);

        public static IRetryStrategy On<TException1, TException2>(IRetryStrategy strategy)
            where TException1 : Exception where TException2 : Exception =>
            strategy.When(exception => exception is TException1 || exception is TException2);

        public static IRetryStrategy On<TException1, TException2, TException3>(IRetryStrategy strategy)
            where TException1 : Exception where TException2 : Exception where TException3 : Exception =>
            strategy.When(exception => exception is TException1 || exception is TException2 || exception is TException3);

        //
        // How long to wait before retrying.
        //

        public static IRetryStrategy Delay(IRetryStrategy strategy, TimeSpan delay, IDelayer delayer) =>
            strategy.Delay(_ => delay, delayer);

        /// <summary>
        /// Retrying keeps a give-up from the inner layers unchanged; otherwise the inner delay is
        /// dropped and replaced, so the outermost Delay wins, e.g. Delay(1s) followed by Delay(5s)
        /// waits 5s.
        /// </summary>
        public static IRetryStrategy Delay(IRetryStrategy strategy, Func<Exception, TimeSpan> delay, IDelayer delayer) =>
            Decorate(strategy, (inner, exception) => Retrying(inner.HandleError(exception), () => RetryDelay.After(delay(exception), delayer)));

        /// <summary>Waits initialDelay before the first retry, and factor times longer before each further one.</summary>
        public static IRetryStrategy DelayExponentially(IRetryStrategy strategy, TimeSpan initialDelay, double factor, IDelayer delayer) =>
            Decorate(strategy, () =>
            {
                // Counts this run's retries. It grows only when the inner layers decide to retry,
                // because the delay lambda runs only then.
                var retries = 0;
                // The n-th retry waits initialDelay times factor to the power n-1, e.g. 1s with
                // factor 2 gives 1s, 2s, 4s, 8s, and a factor below 1 shrinks the waits. The
                // product is clamped in double against TimeSpan.MaxValue.Ticks before the cast to
                // ticks.
                return (inner, exception) => Retrying(inner.HandleError(exception), () =>
                    RetryDelay.After(TimeSpan.FromTicks((long)Math.Min(initialDelay.Ticks * Math.Pow(factor, retries++), TimeSpan.MaxValue.Ticks)), delayer));
            });

        /// <summary>Caps the delay chosen so far at maximumDelay.</summary>
        public static IRetryStrategy UpTo(IRetryStrategy strategy, TimeSpan maximumDelay, IDelayer delayer) =>
            Decorate(strategy, (inner, exception) =>
            {
                var decision = inner.HandleError(exception);
                // Only retrying decisions with a longer wait are changed; e.g. over
                // DelayExponentially(1s, 2), UpTo(5s) gives waits of 1s, 2s, 4s, 5s, 5s.
                return decision.ShouldRetry && decision.Delay > maximumDelay ? RetryDelay.After(maximumDelay, delayer) : decision;
            });

        //
        // When to stop.
        //

        /// <summary>Gives up at the attempts-th failure, throwing an AggregateException of every failure.</summary>
        public static IRetryStrategy GiveUpAfter(IRetryStrategy strategy, int attempts) =>
            GiveUpAfterFailures(strategy, attempts, operation => new AggregateException(operation.Exceptions));

        /// <summary>Gives up at the attempts-th failure, throwing that last exception.</summary>
        public static IRetryStrategy GiveUpAndThrowLastAfter(IRetryStrategy strategy, int attempts) =>
            GiveUpAfterFailures(strategy, attempts, operation => operation.Exceptions.Last());

        /// <summary>Gives up at the first failure once duration has passed since the run began, throwing an AggregateException of every failure.</summary>
        public static IRetryStrategy GiveUpAfter(IRetryStrategy strategy, TimeSpan duration, IDelayer delayer) =>
            new DecoratingStrategy(strategy, inner =>
            {
                // The clock starts when Run creates the operation, and it is disposed together
                // with the operation.
                var timeUp = delayer.DelayCancellation(duration);
                return new DecoratingOperation(inner, exception =>
                {
                    var decision = inner.HandleError(exception);
                    // Time is checked only when a failure arrives, so an attempt that runs past
                    // the limit is not interrupted. The first retrying decision after the limit
                    // gives up with every failure so far, the current one included.
                    return decision.ShouldRetry && timeUp.IsCancellationRequested
                        ? RetryDelay.GiveUp(new AggregateException(inner.Exceptions))
                        : decision;
                }, dispose: timeUp.Dispose);
            });

        /// <summary>The run stops with OperationCanceledException once cancellationToken is cancelled.</summary>
        public static IRetryStrategy CancelOn(IRetryStrategy strategy, CancellationToken cancellationToken) =>
            new DecoratingStrategy(strategy, inner =>
            {
                // Links the inner layers' token with the caller's, so either one cancels; the
                // linked source is disposed with the operation.
                var linked = CancellationTokenSource.CreateLinkedTokenSource(inner.Cancellation, cancellationToken);
                // Errors pass straight to the inner layers. Layers added later expose this token
                // too, because a layer without its own token forwards Cancellation inward, so Run
                // always sees it.
                return new DecoratingOperation(inner, inner.HandleError, linked.Token, linked.Dispose);
            });

        //
        // Watching.
        //

        /// <summary>Logs each failure this rule sees, and giving up.</summary>
        public static IRetryStrategy LogTo(IRetryStrategy strategy, ILogger logger) =>
            Decorate(strategy, () =>
            {
                // Counts every failure that reaches this layer in this run, whether it is retried
                // or not.
                var attempt = 0;
                return (inner, exception) =>
                {
                    attempt++;
                    var decision = inner.HandleError(exception);
                    // Logs the decision as the inner layers made it. Layers added after LogTo can
                    // still change it, e.g. a later GiveUpAfter may give up on an attempt that was
                    // logged as retrying.
                    if (decision.ShouldRetry)
                        logger.Warning(exception, "Attempt {Attempt} failed; retrying in {Delay}", attempt, decision.Delay);
                    else
                        logger.Error(exception, "Attempt {Attempt} failed; not retrying", attempt);
                    return decision;
                };
            });

        /// <summary>onRetry gets the exception, the delay before the retry and the number of the failed attempt.</summary>
        public static IRetryStrategy OnRetry(IRetryStrategy strategy, Action<Exception, TimeSpan, int> onRetry) =>
            Decorate(strategy, () =>
            {
                var attempt = 0;
                return (inner, exception) =>
                {
                    attempt++;
                    var decision = inner.HandleError(exception);
                    // Runs before Run waits out the delay. An exception thrown by onRetry leaves
                    // HandleError and ends the run with that exception.
                    if (decision.ShouldRetry)
                        onRetry(exception, decision.Delay, attempt);
                    return decision;
                };
            });

        //
        // Running.
        //

        public static T Run<T>(IRetryStrategy strategy, [InstantHandle] Func<CancellationToken, T> action)
        {
            // One operation chain per call, disposed on every way out, so per-run counters and
            // linked token sources never outlive the run.
            using var operation = strategy.CreateOperation();
            while (true)
            {
                // Checked before each attempt, including the first, so an already cancelled token
                // means the action never runs.
                operation.Cancellation.ThrowIfCancellationRequested();
                try
                {
                    // Only an OperationCanceledException raised while the run's own token is
                    // cancelled bypasses the strategy; one from any other token is handled like
                    // any other failure.
                    return action(operation.Cancellation);
                }
                catch (Exception exception) when (!IsCancellationOf(operation, exception))
                {
                    // Recorded before HandleError so that give-up rules see the current failure in
                    // Exceptions. The wait that follows blocks this thread for the delay, and
                    // GetResult rethrows the give-up exception without wrapping it in another
                    // AggregateException.
                    operation.RememberException(exception);
                    // Throws when the strategy gives up.
                    operation.HandleError(exception).Wait(operation.Cancellation).GetAwaiter().GetResult();
                }
            }
        }

        /// <summary>
        /// Adapts the action to the generic Run; the 0 is discarded.
        /// </summary>
        public static void Run(IRetryStrategy strategy, [InstantHandle] Action<CancellationToken> action) =>
            strategy.Run(cancellationToken =>
            {
                action(cancellationToken);
                return 0;
            });

        public static async Task<T> Run<T>(IRetryStrategy strategy, [InstantHandle(RequireAwait = true)] Func<CancellationToken, Task<T>> action)
        {
            // Same loop as the synchronous Run, but the delay is awaited, so no thread is blocked
            // while it lasts.
            using var operation = strategy.CreateOperation();
            while (true)
            {
                operation.Cancellation.ThrowIfCancellationRequested();
                // Assigned only in the catch block; a successful attempt returns before decision
                // is ever read.
                RetryDelay decision;
                try
                {
                    // ConfigureAwait(false) lets later attempts continue without returning to the
                    // caller's context.
                    return await action(operation.Cancellation).ConfigureAwait(false);
                }
                catch (Exception exception) when (!IsCancellationOf(operation, exception))
                {
                    operation.RememberException(exception);
                    // Only the decision is taken here; the wait comes after the catch block has
                    // ended.
                    decision = operation.HandleError(exception);
                }

                // Throws when the strategy gives up.
                await decision.Wait(operation.Cancellation).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Adapts the action to the generic async Run; the 0 is discarded.
        /// </summary>
        public static Task Run(IRetryStrategy strategy, [InstantHandle(RequireAwait = true)] Func<CancellationToken, Task> action) =>
            strategy.Run(async cancellationToken =>
            {
                await action(cancellationToken).ConfigureAwait(false);
                return 0;
            });

        // A cancellation the run asked for ends it instead of being retried.
        private static bool IsCancellationOf(IRetryOperation operation, Exception exception) =>
            exception is OperationCanceledException && operation.Cancellation.IsCancellationRequested;

        /// <summary>
        /// Leaves a give-up untouched and otherwise replaces the decision, so a delay rule never
        /// revives a failure that an inner layer gave up on.
        /// </summary>
        private static RetryDelay Retrying(RetryDelay decision, Func<RetryDelay> retryDecision) =>
            decision.ShouldRetry ? retryDecision() : decision;

        private static IRetryStrategy GiveUpAfterFailures(IRetryStrategy strategy, int attempts, Func<IRetryOperation, Exception> giveUpWith) =>
            Decorate(strategy, () =>
            {
                var failures = 0;
                return (inner, exception) =>
                {
                    var decision = inner.HandleError(exception);
                    // Because && stops early, ++failures runs only for retrying decisions. With
                    // attempts 3 the run retries twice and gives up at the third failure; with
                    // attempts of 1 or less it gives up at the first.
                    return decision.ShouldRetry && ++failures >= attempts ? RetryDelay.GiveUp(giveUpWith(inner)) : decision;
                };
            });

        /// <summary>
        /// One handler serves every operation, so only the stateless rules (When, Delay, UpTo) use
        /// this overload.
        /// </summary>
        private static IRetryStrategy Decorate(IRetryStrategy strategy, Func<IRetryOperation, Exception, RetryDelay> handleError) =>
            Decorate(strategy, () => handleError);

        // createHandler runs once per operation, so any counters it captures belong to that run.
        private static IRetryStrategy Decorate(IRetryStrategy strategy, Func<Func<IRetryOperation, Exception, RetryDelay>> createHandler) =>
            new DecoratingStrategy(strategy, inner =>
            {
                var handleError = createHandler();
                // The handler receives the inner operation, so it can ask that operation first and
                // read its Exceptions.
                return new DecoratingOperation(inner, exception => handleError(inner, exception));
            });

        /// <summary>Retries every error at once; holds the run's exceptions.</summary>
        private class RetryStrategy : IRetryStrategy
        {
            /// <summary>
            /// Each operation starts with an empty exception list, so runs never see each other's
            /// failures.
            /// </summary>
            public IRetryOperation CreateOperation() => new RetryOperation();

            private class RetryOperation : IRetryOperation
            {
                private readonly List<Exception> _exceptions = new List<Exception>();

                /// <summary>
                /// Every exception is accepted here; filtering, delays and stopping come from the
                /// layers above.
                /// </summary>
                public RetryDelay HandleError(Exception exception) => RetryDelay.None;

                public void RememberException(Exception exception) => _exceptions.Add(exception);

                public IReadOnlyCollection<Exception> Exceptions => _exceptions;

                /// <summary>
                /// No token at the base; a token comes from a layer such as CancelOn.
                /// </summary>
                public CancellationToken Cancellation => CancellationToken.None;

                public void Dispose()
                {
                }
            }
        }

        private class DecoratingStrategy : IRetryStrategy
        {
            private readonly IRetryStrategy _inner;
            private readonly Func<IRetryOperation, IRetryOperation> _decorate;

            public DecoratingStrategy(IRetryStrategy inner, Func<IRetryOperation, IRetryOperation> decorate)
            {
                _inner = inner;
                _decorate = decorate;
            }

            /// <summary>
            /// Builds the inner chain first and then wraps it, so each call produces a whole new
            /// chain down to the base.
            /// </summary>
            public IRetryOperation CreateOperation() => _decorate(_inner.CreateOperation());
        }

        private class DecoratingOperation : IRetryOperation
        {
            private readonly IRetryOperation _inner;
            private readonly Func<Exception, RetryDelay> _handleError;
            private readonly CancellationToken? _cancellation;
            private readonly Action? _dispose;

            public DecoratingOperation(IRetryOperation inner, Func<Exception, RetryDelay> handleError, CancellationToken? cancellation = null, Action? dispose = null)
            {
                _inner = inner;
                _handleError = handleError;
                _cancellation = cancellation;
                _dispose = dispose;
            }

            public RetryDelay HandleError(Exception exception) => _handleError(exception);

            /// <summary>
            /// Forwarded inward, so all layers share the one list held by the base operation.
            /// </summary>
            public void RememberException(Exception exception) => _inner.RememberException(exception);

            public IReadOnlyCollection<Exception> Exceptions => _inner.Exceptions;

            /// <summary>
            /// Returns this layer's own token if it has one, else the inner one, so the outermost
            /// operation exposes the token of the outermost layer that set one.
            /// </summary>
            public CancellationToken Cancellation => _cancellation ?? _inner.Cancellation;

            public void Dispose()
            {
                // This layer's resource is released before the inner layers' resources, the
                // reverse of creation order.
                _dispose?.Invoke();
                _inner.Dispose();
            }
        }
    }

    /// <summary>
    /// The builder steps of Configure as extension methods, for chaining:
    /// Configure.Retry.On&lt;IOException&gt;().GiveUpAfter(3).Run(...).
    /// </summary>
    public static class RetryStrategyExtensions
    {
        /// <summary>
        /// Each extension forwards unchanged to Configure, so chained and static calls build the
        /// same layers.
        /// </summary>
        public static IRetryStrategy When(this IRetryStrategy strategy, Func<Exception, bool> isRetryable) =>
            Configure.When(strategy, isRetryable);

        public static IRetryStrategy When<TException>(this IRetryStrategy strategy, Func<TException, bool> isRetryable) where TException : Exception =>
            Configure.When<TException>(strategy, isRetryable);

        public static IConditionalRetryStrategy When(this IRetryStrategy strategy, Func<Exception, bool> condition, Func<IRetryStrategy, IRetryStrategy> configure) =>
            Configure.When(strategy, condition, configure);

        public static IRetryStrategy ElseThrow(this IConditionalRetryStrategy strategy) =>
            Configure.ElseThrow(strategy);

        public static IRetryStrategy On<TException>(this IRetryStrategy strategy) where TException : Exception =>
            Configure.On<TException>(strategy);

        public static IRetryStrategy On<TException1, TException2>(this IRetryStrategy strategy) where TException1 : Exception where TException2 : Exception =>
            Configure.On<TException1, TException2>(strategy);

        public static IRetryStrategy On<TException1, TException2, TException3>(this IRetryStrategy strategy) where TException1 : Exception where TException2 : Exception where TException3 : Exception =>
            Configure.On<TException1, TException2, TException3>(strategy);

        public static IRetryStrategy Delay(this IRetryStrategy strategy, TimeSpan delay, IDelayer delayer) =>
            Configure.Delay(strategy, delay, delayer);

        public static IRetryStrategy Delay(this IRetryStrategy strategy, Func<Exception, TimeSpan> delay, IDelayer delayer) =>
            Configure.Delay(strategy, delay, delayer);

        public static IRetryStrategy DelayExponentially(this IRetryStrategy strategy, TimeSpan initialDelay, double factor, IDelayer delayer) =>
            Configure.DelayExponentially(strategy, initialDelay, factor, delayer);

        public static IRetryStrategy UpTo(this IRetryStrategy strategy, TimeSpan maximumDelay, IDelayer delayer) =>
            Configure.UpTo(strategy, maximumDelay, delayer);

        public static IRetryStrategy GiveUpAfter(this IRetryStrategy strategy, int attempts) =>
            Configure.GiveUpAfter(strategy, attempts);

        public static IRetryStrategy GiveUpAndThrowLastAfter(this IRetryStrategy strategy, int attempts) =>
            Configure.GiveUpAndThrowLastAfter(strategy, attempts);

        public static IRetryStrategy GiveUpAfter(this IRetryStrategy strategy, TimeSpan duration, IDelayer delayer) =>
            Configure.GiveUpAfter(strategy, duration, delayer);

        public static IRetryStrategy CancelOn(this IRetryStrategy strategy, CancellationToken cancellationToken) =>
            Configure.CancelOn(strategy, cancellationToken);

        public static IRetryStrategy LogTo(this IRetryStrategy strategy, ILogger logger) =>
            Configure.LogTo(strategy, logger);

        public static IRetryStrategy OnRetry(this IRetryStrategy strategy, Action<Exception, TimeSpan, int> onRetry) =>
            Configure.OnRetry(strategy, onRetry);

        public static T Run<T>(this IRetryStrategy strategy, Func<CancellationToken, T> action) =>
            Configure.Run<T>(strategy, action);

        public static void Run(this IRetryStrategy strategy, Action<CancellationToken> action) =>
            Configure.Run(strategy, action);

        public static Task<T> Run<T>(this IRetryStrategy strategy, Func<CancellationToken, Task<T>> action) =>
            Configure.Run<T>(strategy, action);

        public static Task Run(this IRetryStrategy strategy, Func<CancellationToken, Task> action) =>
            Configure.Run(strategy, action);
    }
}
