/*
 * Opens a WAMP channel under a timeout and a cancellation token and, on success, wraps it in a
 * DisposableChannel sharing the factory's delayer and logger. Any failure closes the channel.
 * Timeouts and cancellations are rethrown as they are, and other errors are wrapped in
 * ChannelConnectionException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using WampSharp.V2;
using WampSharp.V2.Client;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;

namespace Pelvazo.Wamp
{
    public class DisposableChannelFactory : IDisposableChannelFactory
    {
        private readonly IDelayer _delayer;
        private readonly ILogger _logger;

        public DisposableChannelFactory(IDelayer delayer, ILogger logger)
        {
            _delayer = delayer;
            _logger = logger;
        }

        public Task<IDisposableChannel> OpenChannel(IWampChannel channel, TimeSpan timeout)
        {
            return OpenChannel(channel, timeout, CancellationToken.None);
        }

        public async Task<IDisposableChannel> OpenChannel(IWampChannel channel, TimeSpan timeout, CancellationToken cancellationToken)
        {
            try
            {
                bool success = await Task.Run(channel.Open, cancellationToken)
                    .WaitAsync(_delayer, timeout, cancellationToken)
                    .ConfigureAwait(false);

                // A false result from the bounded wait is reported as
                // ChannelConnectionTimeoutException.
                if (!success)
                    throw new ChannelConnectionTimeoutException();

                return new DisposableChannel(channel, _delayer, _logger);
            }
            catch (Exception e)
            {
                // channel did not open in a reasonable amount of time - abandon
                channel.Close();

                // Rethrowing keeps the original type and stack, so callers can tell timeouts and
                // cancellation apart from connection errors.
                if (e is ChannelConnectionTimeoutException || e is OperationCanceledException)
                    throw;

                throw new ChannelConnectionException(e);
            }
        }
    }
}
