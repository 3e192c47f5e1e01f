/*
 * Declares opening an IWampChannel within a timeout to give an IDisposableChannel. The overload
 * without a cancellation token is obsolete.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using WampSharp.V2;

namespace Pelvazo.Wamp;

public interface IDisposableChannelFactory
{
    [Obsolete("Use the cancellation token")]
    Task<IDisposableChannel> OpenChannel(IWampChannel channel, TimeSpan timeout);

    Task<IDisposableChannel> OpenChannel(IWampChannel channel, TimeSpan timeout, CancellationToken cancellationToken);
}
