using Pelvazo.Exceptions;
using GarmeFen.Core.Logging;
using ObmeDor.Core.Exceptions;
using System.Collections.Generic;
using System.Timers;
using Autofac;
using ObmeDor.Core.DomainModel;
using Pelvazo.Attributes;

namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// Enumerator wrapper that is uses an <see cref="IExceptionHandlingStrategy"/>
    /// .
    /// </summary>
    public class ExceptionHandlingEnumerable<T> : IEnumerable<T>
    {
        /// <summary>
        /// The exception handling strategy.
        /// </summary>
        private readonly IExceptionHandlingStrategy strategy;

        /// <summary>
        /// The wrapped enumerable.
        /// </summary>
        private readonly IEnumerable<T> wrapped;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandlingEnumerable{T}" /> class.
        /// </summary>
        /// <param name="wrapped">The wrapped enumerable.</param>
        /// <param name="strategy">The exception handling strategy.</param>
        public ExceptionHandlingEnumerable(IEnumerable<T> wrapped, IExceptionHandlingStrategy strategy)
        {
            this.wrapped = wrapped;
            this.strategy = strategy;
        }

        /// <inheritdoc/>
        [MustDisposeResource]
        public IEnumerator<T> GetEnumerator()
        {
            // Each enumerator wraps a new source enumerator, so two enumerations share only the
            // strategy.
            return new ExceptionHandlingEnumerator<T>(this.wrapped.GetEnumerator(), this.strategy);
        }

        /// <inheritdoc/>
        [MustDisposeResource]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// The exception handling pass through enumerator.
        /// </summary>
        /// <typeparam name="TE">The enumerator type.</typeparam>
        private class ExceptionHandlingEnumerator<TE> : IEnumerator<TE>
        {
            /// <summary>
            /// The wrapped enumerator.
            /// </summary>
            private readonly IEnumerator<TE> wrapped;

            /// <summary>
            /// The exception handling strategy.
            /// </summary>
            private readonly IExceptionHandlingStrategy strategy;

            /// <summary>
            /// Initializes a new instance of the <see cref="ExceptionHandlingEnumerator{TE}" /> class.
            /// </summary>
            /// <param name="wrapped">The wrapped enumerator.</param>
            /// <param name="strategy">The exception handling strategy.</param>
            public ExceptionHandlingEnumerator(IEnumerator<TE> wrapped, IExceptionHandlingStrategy strategy)
            {
                this.wrapped = wrapped;
                this.strategy = strategy;
            }

            /// <inheritdoc/>
            public void Dispose()
            {
                // Dispose, MoveNext and Reset each go through the strategy, while Current passes
                // through untouched.
                this.strategy.TryExecute(() => this.wrapped.Dispose());
            }

            /// <inheritdoc/>
            public bool MoveNext()
            {
                // If the strategy swallows a failure, the bool it returns decides whether
                // enumeration carries on.
                return this.strategy.TryExecute(() => this.wrapped.MoveNext());
            }

            /// <inheritdoc/>
            public void Reset()
            {
                this.strategy.TryExecute(() => this.wrapped.Reset());
            }

            /// <inheritdoc/>
            public TE Current => this.wrapped.Current;

            /// <inheritdoc/>
            object System.Collections.IEnumerator.Current => this.Current!;
        }
    }
}
