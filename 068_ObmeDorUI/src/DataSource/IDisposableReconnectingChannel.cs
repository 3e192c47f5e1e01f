using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// A started reconnecting channel handed out by <see cref="IDataSourceWampChannelStarter"/>; disposing it closes the
    /// channel.
    /// </summary>
    public interface IDisposableReconnectingChannel : IReconnectingChannel
    {
    }
}
