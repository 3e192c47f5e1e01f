using System;
using Pelvazo.Time;
using Serilog;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Runs an operation, and again while the strategy counts the failure as retryable and has
    /// retries left, waiting the strategy's time between tries and logging each retried failure.
    /// When the retries run out the last exception is wrapped in RetryableOperationFailedException;
    /// an exception the strategy does not retry is rethrown as it is.
    /// </summary>
    public class LoggingRetryableOperationRunner : IRetryableOperationRunner
    {
        private readonly IClock _clock;
        private readonly ILogger _logger;
        private readonly ILegacyRetryStrategy _retryStrategy;

        public LoggingRetryableOperationRunner(IClock clock, ILogger logger, ILegacyRetryStrategy retryStrategy)
        {
            _clock = clock;
            _logger = logger;
            _retryStrategy = retryStrategy;
        }

        public void RunWithRetry(Action action) => RunWithRetry(() =>
        {
            action();
            return 0;
        });

        public T RunWithRetry<T>(Func<T> action) => RunWithRetry(action, () => { });

        public T RunWithRetry<T>(Func<T> action, Action runOnRetry)
        {
            lock (_retryStrategy)
            {
                _retryStrategy.Reset();
            }
            while (true)
            {
                try
                {
                    return action();
                }
                catch (Exception exception) when (_retryStrategy.IsRetryableException(exception))
                {
                    int wait;
                    lock (_retryStrategy)
                    {
                        if (!_retryStrategy.CanRetry)
                        {
                            throw new RetryableOperationFailedException("The operation failed after its retries.", exception);
                        }
                        _retryStrategy.CountRetry();
                        wait = _retryStrategy.TimeBetweenRetriesInMilliseconds;
                    }
                    _logger.Warning(exception, "Retryable operation failed; retrying in {RetryDelayMilliseconds} ms", wait);
                    _clock.Wait(wait);
                    runOnRetry();
                }
            }
        }
    }
}
