/*
 * Runs persistence SQL Server work through a logging retry runner, registered as a single instance
 * for ISqlPersistenceRetryableOperationRunner, that retries only on deadlock-victim errors or LINQ
 * to SQL change conflicts.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Logging;
using Pelvazo.Time;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Persistence.Sql
{
    [SingleInstance(As = new[] { typeof(ISqlPersistenceRetryableOperationRunner)})]
    /// <summary>
    /// Retryable operation runner for use when accessing the persistence Sql Server.
    /// </summary>
    public class SqlPersistenceRetryableOperationRunner : LoggingRetryableOperationRunner, ISqlPersistenceRetryableOperationRunner
    {
        // SQL Server reports error 1205 to the session chosen as deadlock victim.
        private const int DeadlockVictimSqlNumber = 1205;

        public SqlPersistenceRetryableOperationRunner(IClock clock, ILogger logger) : base(clock, logger, new FixedLegacyRetryStrategy(10, 1000, IsRetryableException)) { }

        private static bool IsRetryableException(Exception exception)
        {
            // ChangeConflictException, thrown by LINQ to SQL when optimistic concurrency checks
            // fail, is also retried.
            return exception.IfIs<SqlException>(e => e.Number == DeadlockVictimSqlNumber) || exception is ChangeConflictException;
        }
    }
}
