namespace ObmeDor.Core.Relational
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.Exceptions;

    /// <summary>
    /// Async enumerable wrapper that uses an <see cref="IExceptionHandlingStrategy"/>.
    /// </summary>
    /// <typeparam name="T">The element type.</typeparam>
    public class ExceptionHandlingAsyncEnumerable<T> : IAsyncEnumerable<T>
    {
        /// <summary>
        /// The wrapped async enumerable.
        /// </summary>
        private IAsyncEnumerable<T> sourceEnumerable;

        /// <summary>
        /// The exception handling strategy.
        /// </summary>
        private IExceptionHandlingStrategy strategy;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandlingAsyncEnumerable{T}" /> class.
        /// </summary>
        /// <param name="sourceEnumerable">The wrapped async enumerable.</param>
        /// <param name="strategy">The exception handling strategy.</param>
        public ExceptionHandlingAsyncEnumerable(IAsyncEnumerable<T> sourceEnumerable, IExceptionHandlingStrategy strategy)
        {
            this.sourceEnumerable = sourceEnumerable;
            this.strategy = strategy;
        }

        /// <inheritdoc/>
        public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            // The source enumerator is created here, outside the strategy, so a failure while
            // creating it is not routed through the strategy.
            return new ExceptionHandlingAsyncEnumerator<T>(this.sourceEnumerable.GetAsyncEnumerator(cancellationToken), this.strategy);
        }

        /// <summary>
        /// The exception handling pass through async enumerator.
        /// </summary>
        /// <typeparam name="TE">The enumerator type.</typeparam>
        private class ExceptionHandlingAsyncEnumerator<TE> : IAsyncEnumerator<TE>
        {
            /// <summary>
            /// The wrapped async enumerator.
            /// </summary>
            private IAsyncEnumerator<TE> sourceEnumerator;

            /// <summary>
            /// The exception handling strategy.
            /// </summary>
            private IExceptionHandlingStrategy strategy;

            /// <summary>
            /// Initializes a new instance of the <see cref="ExceptionHandlingAsyncEnumerator{TE}" /> class.
            /// </summary>
            /// <param name="sourceEnumerator">The wrapped async enumerator.</param>
            /// <param name="strategy">The exception handling strategy.</param>
            public ExceptionHandlingAsyncEnumerator(IAsyncEnumerator<TE> sourceEnumerator, IExceptionHandlingStrategy strategy)
            {
                this.sourceEnumerator = sourceEnumerator;
                this.strategy = strategy;
            }

            /// <inheritdoc/>
            public TE Current => this.sourceEnumerator.Current;

            /// <inheritdoc/>
            public async ValueTask DisposeAsync()
            {
                // Disposal goes through the strategy too, so a failing dispose is handled the same
                // way as a failing step.
                await this.strategy.TryExecuteAsync(((IAsyncDisposable)this.sourceEnumerator).DisposeAsync().AsTask);
            }

            /// <inheritdoc/>
            public async ValueTask<bool> MoveNextAsync()
            {
                // Each step runs inside the strategy; what a failed step returns as the bool
                // depends on the strategy, and Current is read straight from the source without
                // any handling.
                return await this.strategy.TryExecuteAsync<bool>(async () => await this.sourceEnumerator.MoveNextAsync().ConfigureAwait(false)).ConfigureAwait(false);
            }
        }
    }
}
