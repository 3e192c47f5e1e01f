/*
 * Declares how a reconnecting channel is restarted, as an awaitable task.
 */
using System.Threading.Tasks;

namespace Pelvazo.Wamp;

public interface IChannelRestartStrategy
{
    Task Restart(IReconnectingChannel channel);
}
