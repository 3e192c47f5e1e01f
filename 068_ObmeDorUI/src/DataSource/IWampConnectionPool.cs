/*
 * Async pool of IWampConnection that exposes its in-use count and an optional, settable idle
 * cleanup delay.
 */
using Pelvazo.Pooling;

namespace ObmeDor.UI.DataSource;

public interface IWampConnectionPool : IAsyncResourcePool<IWampConnection>
{
    public int ConnectionsInUse { get; }
    
    public TimeSpan? IdleCleanupDelay { get; set; }
}
