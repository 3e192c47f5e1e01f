/*
 * Wraps another SQL Server command executor so that each of its calls, disposal included, runs
 * inside the given exception handling strategy. Every member passes its arguments unchanged to the
 * wrapped executor from a lambda handed to TryExecute, and value-returning members give back
 * whatever TryExecute returns. The wrapper holds no state beyond the two references set in the
 * constructor.
 */
using System;
using System.Threading;
using ObmeDor.Core.Exceptions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Exception handling implementation of IMsSqlServerServerCommandExecutor, wrapping the given MsSqlServerServerCommandExecutor.
    /// </summary>
    internal class ExceptionHandlingMsSqlServerServerCommandExecutor : IMsSqlServerServerCommandExecutor, IDisposable
    {
        /// <summary>
        /// Neither argument is checked here, so a null value only shows up when a member is later
        /// called.
        /// </summary>
        public ExceptionHandlingMsSqlServerServerCommandExecutor(IMsSqlServerServerCommandExecutor wrapped, IExceptionHandlingStrategy strategy)
        {
            this.wrapped = wrapped;
            this.exceptionHandlingStrategy = strategy;
        }

        /// <summary>
        /// Disposal also goes through the strategy, so an exception raised while disposing the
        /// wrapped executor is dealt with in the same way as one from a command.
        /// </summary>
        public void Dispose() => exceptionHandlingStrategy.TryExecute(() => wrapped.Dispose());
        public void CreateDatabase(string databaseName, Collation collation)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.CreateDatabase(databaseName, collation));
        public string GetDatabaseCreationScript(string databaseName, Collation collation)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetDatabaseCreationScript(databaseName, collation));
        public void DropDatabase(string databaseName)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.DropDatabase(databaseName));
        public void RenameDatabase(string databaseName, string newDatabaseName)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.RenameDatabase(databaseName, newDatabaseName));
        /// <summary>
        /// Members that return a value use the generic form of TryExecute, which yields the wrapped
        /// call's result; void members use the Action form.
        /// </summary>
        public bool IsSqlAzure(CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.IsSqlAzure(cancellationToken));
        public string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.RetrieveDiagnosticInformation(databaseName, cancellationToken));
        public bool DatabaseExists(string databaseName, CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.DatabaseExists(databaseName, cancellationToken));
        public string GetSqlServerEdition(CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetSqlServerEdition(cancellationToken));
        public Version GetSqlServerVersion(CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetSqlServerVersion(cancellationToken));

        /// <summary>
        /// Every call is delegated to this executor; the wrapper adds no behaviour of its own
        /// beyond the strategy.
        /// </summary>
        private readonly IMsSqlServerServerCommandExecutor wrapped;
        private readonly IExceptionHandlingStrategy exceptionHandlingStrategy;
    }
}
