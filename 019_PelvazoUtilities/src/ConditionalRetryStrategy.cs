/*
 * Chooses, for each exception, which retry policy decides the delay, while every policy shares one
 * underlying operation. The public constructor, ElseWhen and Else build up an ordered list of
 * conditions, each paired with a function that configures a retry strategy. CreateOperation
 * creates a single base operation and wraps it so each configure function builds its own operation
 * on top of it. It then returns a ConditionalRetryOperation that sends HandleError to the first
 * matching condition and everything else to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Utilities
{
    class ConditionalRetryStrategy : IConditionalRetryStrategy
    {
        class RetryCondition
        {
            public RetryCondition(
                Func<Exception, bool> condition,
                Func<IRetryStrategy, IRetryStrategy> configureRetry)
            {
                Condition = condition;
                ConfigureRetry = configureRetry;
            }

            public Func<Exception, bool> Condition { get; set; }
            public Func<IRetryStrategy, IRetryStrategy> ConfigureRetry { get; set; }
        }

        readonly IRetryStrategy _baseRetryStrategy;
        /// <summary>
        /// Order matters here because HandleError takes the first condition that matches.
        /// </summary>
        readonly IReadOnlyCollection<RetryCondition> _conditions;

        public ConditionalRetryStrategy(
            IRetryStrategy baseRetryStrategy,
            Func<Exception, bool> condition,
            Func<IRetryStrategy, IRetryStrategy> configure)
            : this(baseRetryStrategy, new[] { new RetryCondition(condition, configure) })
        {
        }

        ConditionalRetryStrategy(
            IRetryStrategy baseRetryStrategy,
            IEnumerable<RetryCondition> conditions)
        {
            _baseRetryStrategy = baseRetryStrategy;
            // ToArray takes a snapshot of the sequence, including the lazy Concat from ElseWhen,
            // so each instance holds a fixed list.
            _conditions = conditions.ToArray();
        }

        public IConditionalRetryStrategy ElseWhen(Func<Exception, bool> condition, Func<IRetryStrategy, IRetryStrategy> configure)
        {
            // Returns a new instance with the condition appended and leaves this one unchanged, so
            // a partly built chain can be reused. For example, conditions [A] plus ElseWhen(B)
            // give [A, B], and an exception matching both goes to A.
            return new ConditionalRetryStrategy(
                _baseRetryStrategy,
                _conditions
                    .Concat(new [] { new RetryCondition(condition, configure) }));
        }

        public IRetryStrategy Else(Func<IRetryStrategy, IRetryStrategy> configure)
        {
            // Appends a condition that matches every exception, so any error not caught by earlier
            // conditions is handled here instead of by the base operation.
            return ElseWhen(_ => true, configure);
        }

        /// <summary>
        /// Hands the same prebuilt operation to a configure function, so the strategy that function
        /// returns wraps the shared base operation instead of starting a new one.
        /// </summary>
        class OneOffRetryStrategy : IRetryStrategy
        {
            readonly IRetryOperation _retryOperation;

            public OneOffRetryStrategy(IRetryOperation retryOperation)
            {
                _retryOperation = retryOperation;
            }

            public IRetryOperation CreateOperation()
            {
                return _retryOperation;
            }
        }

        class ConditionalOperation
        {
            public ConditionalOperation(Func<Exception, bool> condition, IRetryOperation operation)
            {
                Condition = condition;
                Operation = operation;
            }

            public Func<Exception, bool> Condition { get; set; }
            public IRetryOperation Operation { get; set; }
        }

        class ConditionalRetryOperation : IRetryOperation
        {
            readonly IRetryOperation _baseOperation;
            readonly IReadOnlyCollection<ConditionalOperation> _conditionalOperations;

            public ConditionalRetryOperation(
                IRetryOperation baseOperation,
                IReadOnlyCollection<ConditionalOperation> conditionalOperations)
            {
                _baseOperation = baseOperation;
                _conditionalOperations = conditionalOperations;
            }

            public RetryDelay HandleError(Exception exception)
            {
                // Conditions are tested in list order and the first true one wins. If none
                // matches, the base operation decides the delay.
                var operation = _conditionalOperations.FirstOrDefault(o => o.Condition(exception));

                if (operation == null)
                    return _baseOperation.HandleError(exception);

                return operation.Operation.HandleError(exception);
            }

            /// <summary>
            /// Remembering exceptions, the exception list, cancellation and disposal all go only to
            /// the base operation, which every conditional operation was built on.
            /// </summary>
            public void RememberException(Exception exception)
            {
                _baseOperation.RememberException(exception);
            }

            public IReadOnlyCollection<Exception> Exceptions
            {
                get { return _baseOperation.Exceptions; }
            }

            public System.Threading.CancellationToken Cancellation
            {
                get { return _baseOperation.Cancellation; }
            }

            public void Dispose()
            {
                _baseOperation.Dispose();
            }
        }

        public IRetryOperation CreateOperation()
        {
            var baseOperation = _baseRetryStrategy.CreateOperation();

            // Each configure function receives the one base operation wrapped in
            // OneOffRetryStrategy, so all resulting operations share its state.
            var conditionalRetryOperations = _conditions
                .Select(c => new ConditionalOperation(
                    c.Condition,
                    c.ConfigureRetry(new OneOffRetryStrategy(baseOperation)).CreateOperation()))
                .ToArray();

            return new ConditionalRetryOperation(
                baseOperation,
                conditionalRetryOperations);
        }
    }
}
