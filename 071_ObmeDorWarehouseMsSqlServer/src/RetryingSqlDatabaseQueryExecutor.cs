using System;
using System.Data.SqlClient;
using Serilog;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The SQL Server retrying query executor: retries what SQL Server reports as transient (the
    /// error numbers MsSqlServerErrorCodes lists as retryable, or a RetryableWarehouseException the
    /// exception handling made of one), logging each retry and the final failure. Written from
    /// its callers (071's database query executor factory, 070's warehouse command executor
    /// factory) on 069's RetryingDatabaseQueryExecutor.
    /// </summary>
    public class RetryingSqlDatabaseQueryExecutor : RetryingDatabaseQueryExecutor
    {
        public RetryingSqlDatabaseQueryExecutor(IDatabaseQueryExecutor queryExecutor, IDelayer delayer)
            : base(queryExecutor, delayer)
        {
        }

        protected override bool IsRetryable(Exception ex) =>
            ex is RetryableWarehouseException || ex is SqlException sqlException && sqlException.IsRetryable();

        protected override void LogRetry(Exception ex, ILogger logger, int attempts) =>
            logger.Warning(ex, "A transient sql error occurred (attempt {Attempts}), retrying", attempts);

        protected override void LogFailure(Exception ex, ILogger logger) =>
            logger.Debug(ex, "The sql query failed");
    }
}
