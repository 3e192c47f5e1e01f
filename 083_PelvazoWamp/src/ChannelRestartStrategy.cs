/*
 * Restarts a reconnecting channel by delegating straight to its own Restart method.
 */
using System.Threading.Tasks;

namespace Pelvazo.Wamp
{
    public sealed class ChannelRestartStrategy : IChannelRestartStrategy
    {
        public Task Restart(IReconnectingChannel channel)
        {
            return channel.Restart();
        }
    }
}
