using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// The decision taken after an error: retry after a delay (possibly none), or give up by
    /// throwing an exception.
    /// </summary>
    public sealed class RetryDelay
    {
        private readonly IDelayer? _delayer;
        private readonly ExceptionDispatchInfo? _giveUp;

        private RetryDelay(TimeSpan delay, IDelayer? delayer, ExceptionDispatchInfo? giveUp)
        {
            Delay = delay;
            _delayer = delayer;
            _giveUp = giveUp;
        }

        /// <summary>Retry at once.</summary>
        public static RetryDelay None { get; } = new RetryDelay(TimeSpan.Zero, null, null);

        /// <summary>Retry once the delayer has waited delay.</summary>
        public static RetryDelay After(TimeSpan delay, IDelayer delayer) => new RetryDelay(delay, delayer, null);

        /// <summary>Stop retrying and throw exception (with its original stack trace when it was thrown before).</summary>
        public static RetryDelay GiveUp(Exception exception) => new RetryDelay(TimeSpan.Zero, null, ExceptionDispatchInfo.Capture(exception));

        public bool ShouldRetry => _giveUp == null;

        public TimeSpan Delay { get; }

        /// <summary>Waits the delay; throws when this decision is to give up.</summary>
        public Task Wait(CancellationToken cancellationToken)
        {
            _giveUp?.Throw();

            return Delay > TimeSpan.Zero && _delayer != null
                ? _delayer.Delay(Delay, cancellationToken)
                : Task.FromResult(0);
        }
    }
}
