/*
 * Checks that the retrying executor wraps another query executor and repeats ExecuteScalar while
 * the inner executor throws RetryableWarehouseException, while any other exception goes straight
 * to the caller. FailingExecutor throws its queued exceptions in order and then answers 42,
 * counting every call so each test can assert how many attempts were made. NoDelay completes every
 * wait at once, so the retries cost no time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Pooling;
using Pelvazo.Utilities;
using Serilog;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    public class RetryingSqlDatabaseQueryExecutorTests
    {
        /// <summary>
        /// Delay returns an already completed task, and DelayCancellation hands back a fresh source
        /// that nothing ever cancels, so no timing enters the tests.
        /// </summary>
        private sealed class NoDelay : IDelayer
        {
            public Task Delay(TimeSpan delay, CancellationToken cancellationToken) => Task.CompletedTask;
            public CancellationTokenSource DelayCancellation(TimeSpan delay) => new CancellationTokenSource();
        }

        /// <summary>The executor under the retries: ExecuteScalar fails with the queued exceptions, then answers.</summary>
        private sealed class FailingExecutor : IDatabaseQueryExecutor
        {
            /// <summary>
            /// Consumed first in, first out: one exception per call until the queue is empty.
            /// </summary>
            private readonly Queue<Exception> _failures;
            /// <summary>
            /// Counts every attempt, the failing ones included; with two queued failures a success
            /// takes 3 calls.
            /// </summary>
            public int Calls;
            public FailingExecutor(params Exception[] failures) { _failures = new Queue<Exception>(failures); }

            public object ExecuteScalar(ISqlQuery query, ILogger logger, CancellationToken cancellationToken)
            {
                Calls++;
                // The dequeued instance itself is thrown, so the wrapper sees exactly the
                // exception type that was queued.
                if (_failures.Count > 0) throw _failures.Dequeue();
                return 42;
            }

            public void Dispose() { }
            /// <summary>
            /// Every member but ExecuteScalar throws NotSupportedException, so any other use by the
            /// wrapper fails the test at once.
            /// </summary>
            public IPooledResourceContext<DbConnection> GetConnectionContext() => throw new NotSupportedException();
            public void RefreshConnections() => throw new NotSupportedException();
            public IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public IEnumerable<IDataRow> GetQueryRows(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql, ILogger logger, IsolationLevel isolationLevel, CancellationToken cancellationToken) => throw new NotSupportedException();
            public bool ExecuteExists(string query, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public long ExecuteNonQuery(ISqlQuery query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken) => throw new NotSupportedException();
            public long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        /// <summary>
        /// A transient failure (what the exception handling turns a retryable SQL error into) is tried
        /// again until the query answers.
        /// </summary>
        [Fact]
        public void A_retryable_failure_is_tried_again_until_the_query_answers()
        {
            // Two retryable failures and then the answer give three calls in all; the null query
            // is never read by the fake.
            var inner = new FailingExecutor(new RetryableWarehouseException(new Exception("deadlock")), new RetryableWarehouseException(new Exception("deadlock")));
            var executor = new RetryingSqlDatabaseQueryExecutor(inner, new NoDelay());

            Assert.Equal(42, executor.ExecuteScalar(null, Logger.None, CancellationToken.None));
            Assert.Equal(3, inner.Calls);
        }

        /// <summary>Any other failure reaches the caller at once.</summary>
        [Fact]
        public void Another_failure_is_thrown_without_a_retry()
        {
            // A plain WarehouseException is not retryable, so it surfaces after the first and only
            // call.
            var inner = new FailingExecutor(new WarehouseException("permission denied"));
            var executor = new RetryingSqlDatabaseQueryExecutor(inner, new NoDelay());

            Assert.Throws<WarehouseException>(() => executor.ExecuteScalar(null, Logger.None, CancellationToken.None));
            Assert.Equal(1, inner.Calls);
        }
    }
}
