/*
 * Pairs an open channel with the process behind it so that one disposal releases both.
 */
using Pelvazo.Wamp;
namespace ObmeDor.UI.DataSource;

class ChannelAndProcess : IAsyncDisposable
{
    private readonly IAsyncDisposable process;

    public ChannelAndProcess(IDisposableChannel channel, IAsyncDisposable process)
    {
        this.process = process;
        Channel = channel;
    }

    public IDisposableChannel Channel { get; }

    public async ValueTask DisposeAsync()
    {
        // The channel is closed before the process it talks to is released.
        await Channel.DisposeAsync().ConfigureAwait(false);
        await process.DisposeAsync().ConfigureAwait(false);
    }
}
