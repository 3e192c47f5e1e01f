/*
 * Wraps an IWampChannel so it can be disposed asynchronously. Disposal sends a goodbye only while
 * the realm is connected, bounded by a 30-second timeout, and then closes the transport in a
 * finally block. Failures at either stage are logged at debug level and swallowed, so those calls
 * do not make disposal throw.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using WampSharp.V2;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace Pelvazo.Wamp
{
    internal class DisposableChannel : IDisposableChannel
    {
        private readonly IWampChannel _wampChannel;
        private readonly IDelayer _delayer;
        private readonly ILogger _logger;

        public DisposableChannel(IWampChannel wampChannel, IDelayer delayer, ILogger logger)
        {
            _wampChannel = wampChannel;
            _delayer = delayer;
            _logger = logger;
        }

        public Task Open()
        {
            return _wampChannel.Open();
        }

        public void Close()
        {
            _wampChannel.Close();
        }

        public Task<GoodbyeMessage> Close(string reason, GoodbyeDetails details)
        {
            // WampSharp will wait indefinitely for a response from the router when closing the transport 
            // so we will set our own timeout here to handle connectity issues (or one sided closing)
            return _wampChannel
                .Close(reason, details)
                .TimeoutAfter(_delayer, TimeSpan.FromSeconds(30));
        }

        public IWampRealmProxy RealmProxy => _wampChannel.RealmProxy;

        public async ValueTask DisposeAsync()
        {
            try
            {
                // A disconnected channel gets no goodbye, only the transport close below.
                if (RealmProxy.Monitor.IsConnected)
                {
                    await Close("wamp.close.normal", new GoodbyeDetails() { Message = "Channel disposed" })
                        .ConfigureAwait(false);
                }
                // The finally block still runs after this return, so the transport is closed on
                // every path.
                return;
            }
            catch (Exception e)
            {
                _logger.Debug(e, "Error occurred disposing wamp channel");
            }
            finally
            {
                DisposeTransportConnection();
            }
        }

        private void DisposeTransportConnection()
        {
            // Errors here are logged rather than rethrown, so they cannot escape DisposeAsync from
            // its finally block.
            try
            {
                _wampChannel.Close();
            }
            catch (Exception e)
            {
                _logger.Debug(e, "Error occurred aborting wamp channel");
            }
        }
    }
}
