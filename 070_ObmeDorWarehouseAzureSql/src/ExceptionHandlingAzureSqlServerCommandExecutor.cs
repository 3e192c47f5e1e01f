/*
 * Wraps an Azure SQL command executor so that every call, Dispose included, is handed to the
 * exception handling strategy's TryExecute as a lambda. Methods that return a value return what
 * TryExecute returns for the wrapped call, and void methods use its action form. Arguments,
 * cancellation tokens included, pass through unchanged.
 */
using System;
using System.Threading;
using GarmeFen.Core;
using ObmeDor.Core.Exceptions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// Exception handling implementation of IAzureSqlServerCommandExecutor, wrapping the given executor: each call
    /// (and Dispose) goes through the strategy, as its SQL Server counterpart does.
    /// </summary>
    internal class ExceptionHandlingAzureSqlServerCommandExecutor : IAzureSqlServerCommandExecutor
    {
        private readonly IAzureSqlServerCommandExecutor wrapped;
        private readonly IExceptionHandlingStrategy exceptionHandlingStrategy;

        public ExceptionHandlingAzureSqlServerCommandExecutor(IAzureSqlServerCommandExecutor wrapped, IExceptionHandlingStrategy strategy)
        {
            this.wrapped = wrapped;
            this.exceptionHandlingStrategy = strategy;
        }

        /// <summary>
        /// Dispose also goes through the strategy, so an exception thrown while disposing is dealt
        /// with the same way as one thrown by any other call.
        /// </summary>
        public void Dispose() => exceptionHandlingStrategy.TryExecute(() => wrapped.Dispose());
        /// <summary>
        /// Each method captures its arguments in a closure, and the wrapped executor runs only when
        /// the strategy invokes that closure.
        /// </summary>
        public void CreateDatabase(string databaseName, Collation collation, SizeInGigabytes maxSize)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.CreateDatabase(databaseName, collation, maxSize));
        public string GetDatabaseCreationScript(string databaseName, Collation collation, SizeInGigabytes maxSize)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetDatabaseCreationScript(databaseName, collation, maxSize));
        public void RenameDatabase(string databaseName, string newDatabaseName)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.RenameDatabase(databaseName, newDatabaseName));
        public void DropDatabase(string databaseName)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.DropDatabase(databaseName));
        /// <summary>
        /// The token is passed only to the wrapped call, not to the strategy, so only the wrapped
        /// executor observes cancellation.
        /// </summary>
        public string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.RetrieveDiagnosticInformation(databaseName, cancellationToken));
        public bool DatabaseExists(string databaseName, CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.DatabaseExists(databaseName, cancellationToken));
        public string GetSqlServerEdition(CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetSqlServerEdition(cancellationToken));
        public Version GetSqlServerVersion(CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetSqlServerVersion(cancellationToken));
        public string GetServiceObjective(string databaseName, CancellationToken cancellationToken)
            => exceptionHandlingStrategy.TryExecute(() => wrapped.GetServiceObjective(databaseName, cancellationToken));
    }
}
