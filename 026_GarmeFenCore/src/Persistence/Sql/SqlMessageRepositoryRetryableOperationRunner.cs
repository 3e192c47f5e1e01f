using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Logging;
using Pelvazo.Time;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Persistence.Sql
{
    [SingleInstance(As = new[] {typeof (ISqlMessageRepositoryRetryableOperationRunner)})]
    /// <summary>
    /// Retryable operation runner for use when accessing the message repository SQL Server instance.
    /// Naming (for now) it pretty unnatural due to compat reasons with the Service Bus admin UI the access the DB directly...
    /// </summary>
    public class SqlMessageRepositoryRetryableOperationRunner : LoggingRetryableOperationRunner, ISqlMessageRepositoryRetryableOperationRunner
    {
        // Every SqlException is treated as retryable here, not only deadlocks, so any SQL failure
        // against the message store is retried up to 10 times, 500 apart.
        public SqlMessageRepositoryRetryableOperationRunner(IClock clock, ILogger logger) : base(clock, logger, new FixedLegacyRetryStrategy(10, 500, ex => ex is SqlException)) {}
    }
}
