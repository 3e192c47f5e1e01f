/*
 * Wraps another database query executor so that each query and command call runs under a retry
 * policy, while connection access, refresh and disposal pass straight through. Each public query
 * method packs its call into a lambda that takes a cancellation token and hands it to
 * ExecuteWithRetry. ExecuteWithRetry builds a fresh retry strategy for that call from the call's
 * own logger and token. Subclasses decide which exceptions are worth retrying and how retries and
 * final failures are logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using ObmeDor.Core.Relational;
using Pelvazo.Pooling;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse {
    public abstract class RetryingDatabaseQueryExecutor : IDatabaseQueryExecutor {
        private IDatabaseQueryExecutor _queryExecutor;
        private IDelayer _delayer;

        protected RetryingDatabaseQueryExecutor(IDatabaseQueryExecutor queryExecutor, IDelayer delayer) {
            _queryExecutor = queryExecutor;
            _delayer = delayer;
        }

        public void Dispose() => _queryExecutor.Dispose();

        /// <summary>
        /// Several methods cast the wrapped executor to IDatabaseQueryExecutorCommands inside the
        /// lambda, so the wrapped instance must implement that interface, and the cast runs again
        /// on each attempt.
        /// </summary>
        public long ExecuteNonQuery(ISqlQuery query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken) =>
            ExecuteWithRetry(ct => ((IDatabaseQueryExecutorCommands)_queryExecutor).ExecuteNonQuery(query, logger, connectionEventLogger, ct),
                logger, cancellationToken);

        public long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken, params SqlParameter[] parameters) =>
            ExecuteWithRetry(ct => ((IDatabaseQueryExecutorCommands)_queryExecutor).ExecuteNonQuery(query, logger, connectionEventLogger, ct, parameters),
                logger, cancellationToken);

        public void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken) =>
            ExecuteWithRetry(ct => ((IDatabaseQueryExecutorCommands)_queryExecutor).ExecuteNonQuery(queries, logger, ct), 
                logger, cancellationToken);

        public bool ExecuteExists(string query, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) =>
            ExecuteWithRetry(ct => ((IDatabaseQueryExecutorCommands)_queryExecutor).ExecuteExists(query, logger, ct, parameters), logger, cancellationToken);

        public IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) =>
            ExecuteWithRetry(ct => ((IDatabaseQueryExecutorCommands)_queryExecutor).ExecuteTableQuery(sql, logger, ct, parameters), logger, cancellationToken);

        /// <summary>
        /// The retry covers only the call that returns the sequence. Rows the caller reads later
        /// are outside it, unless the wrapped executor reads them before returning.
        /// </summary>
        public IEnumerable<IDataRow> GetQueryRows(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) =>
            ExecuteWithRetry(ct => ((IDatabaseQueryExecutorCommands)_queryExecutor).GetQueryRows(sql, logger, ct, parameters), logger, cancellationToken);

        public IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql, ILogger logger, IsolationLevel isolationLevel, CancellationToken cancellationToken) =>
            ExecuteWithRetry(ct => _queryExecutor.GetQueryRowsInTransaction(sql, logger, isolationLevel, ct), logger, cancellationToken);

        public object ExecuteScalar(ISqlQuery query, ILogger logger, CancellationToken cancellationToken) =>
            ExecuteWithRetry(ct => _queryExecutor.ExecuteScalar(query, logger, ct), logger, cancellationToken);

        /// <summary>
        /// Run's result is returned as is. Any exception that escapes Run is passed once to
        /// LogFailure and rethrown with throw; so its original stack trace is kept.
        /// </summary>
        private TResult ExecuteWithRetry<TResult>(Func<CancellationToken, TResult> retryableOperation, ILogger logger, CancellationToken cancellationToken) {
            try {
                return CreateRetryStrategy(logger, cancellationToken).Run(retryableOperation);
            } catch (Exception exception) {
                LogFailure(exception, logger);
                throw;
            }
        }

        /// <summary>
        /// Same as the generic overload, for operations with no result such as the batch
        /// ExecuteNonQuery.
        /// </summary>
        private void ExecuteWithRetry(Action<CancellationToken> retryableOperation, ILogger logger, CancellationToken cancellationToken) {
            try {
                CreateRetryStrategy(logger, cancellationToken).Run(retryableOperation);
            } catch (Exception exception) {
                LogFailure(exception, logger);
                throw;
            }
        }

        /// <summary>
        /// Connection access and refresh are not wrapped in retries, so their failures reach the
        /// caller directly.
        /// </summary>
        public IPooledResourceContext<DbConnection> GetConnectionContext() => _queryExecutor.GetConnectionContext();

        public void RefreshConnections() => _queryExecutor.RefreshConnections();

        /// <summary>
        /// A new strategy is built per call so that the token and logger belong to that call. An
        /// exception is retried only when the subclass's IsRetryable returns true, and attempts are
        /// spaced 500 ms apart through the injected delayer. After 10 the strategy gives up and
        /// throws the last exception, and each retry is reported to LogRetry with its attempt
        /// number.
        /// </summary>
        private IRetryStrategy CreateRetryStrategy(ILogger logger, CancellationToken cancellationToken) =>
            Configure.Retry
                .When<Exception>(IsRetryable)
                .Delay(TimeSpan.FromMilliseconds(500), _delayer)
                .GiveUpAndThrowLastAfter(10)
                .OnRetry((exception, _, attempt) => LogRetry(exception, logger, attempt))
                .CancelOn(cancellationToken);

        protected abstract bool IsRetryable(Exception ex);

        protected abstract void LogRetry(Exception ex, ILogger logger, int attempts);

        protected abstract void LogFailure(Exception ex, ILogger logger);
    }
}
