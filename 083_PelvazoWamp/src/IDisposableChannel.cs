using System;
using WampSharp.V2;

namespace Pelvazo.Wamp;

/// <summary>
/// An opened channel handed out by <see cref="IDisposableChannelFactory"/>; disposing it says goodbye to
/// the router while still connected and then closes the transport.
/// </summary>
public interface IDisposableChannel : IWampChannel, IAsyncDisposable
{
}
