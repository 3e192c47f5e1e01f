using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Decorates a connection factory so that opening a connection which times out
    /// (SqlException TimeoutExpired, -2) is tried again after a delay, up to a number of attempts;
    /// the last timeout is thrown. Any other failure is thrown at once. Written from its callers
    /// (071's executor factories pass 5 attempts, 1000 ms apart; 070's take the defaults, the same).
    /// </summary>
    public class MsSqlServerTimeoutRetryConnectionFactory : IConnectionFactory
    {
        private readonly IConnectionFactory _innerConnectionFactory;
        private readonly IDelayer _delayer;
        private readonly int _attempts;
        private readonly int _delayMilliseconds;

        public MsSqlServerTimeoutRetryConnectionFactory(IConnectionFactory innerConnectionFactory, IDelayer delayer, int attempts = 5, int delayMilliseconds = 1000)
        {
            _innerConnectionFactory = innerConnectionFactory;
            _delayer = delayer;
            _attempts = attempts;
            _delayMilliseconds = delayMilliseconds;
        }

        public DbConnection OpenConnection() =>
            Configure.Retry
                .When<SqlException>(exception => exception.Number == MsSqlServerErrorCodes.TimeoutExpired)
                .Delay(TimeSpan.FromMilliseconds(_delayMilliseconds), _delayer)
                .GiveUpAndThrowLastAfter(_attempts)
                .OnRetry((exception, delay, attempt) => Log.Debug(exception, "Opening a sql connection timed out (attempt {Attempt}), retrying", attempt))
                .Run(_ => _innerConnectionFactory.OpenConnection());
    }
}
