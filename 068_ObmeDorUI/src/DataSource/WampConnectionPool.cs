using Pelvazo.Pooling;
using Pelvazo.Time;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The connections to one data source's processes (one package, architecture, gateway and culture): a loan takes an
/// idle connection that still answers (else disposes it and tries the next), or opens a new one while fewer than the
/// maximum are out, or waits for one to come back. A returned connection idles until it is loaned again or has idled
/// longer than <see cref="IdleCleanupDelay"/>, when it is disposed (stopping its process).
/// </summary>
public sealed class WampConnectionPool : IWampConnectionPool
{
    private readonly Func<CancellationToken, Task<IWampConnection>> createConnection;
    private readonly IClock clock;
    private readonly SemaphoreSlim slots;
    private readonly LinkedList<(IWampConnection Connection, DateTime IdleSince)> idle = new();
    private int loaned;
    private bool disposed;

    public WampConnectionPool(Func<CancellationToken, Task<IWampConnection>> createConnection, int maxPoolSize, TimeSpan? idleCleanupDelay, IClock clock)
    {
        this.createConnection = createConnection;
        this.clock = clock;
        slots = new SemaphoreSlim(maxPoolSize, maxPoolSize);
        IdleCleanupDelay = idleCleanupDelay;
    }

    public TimeSpan? IdleCleanupDelay { get; set; }

    public int LoanedResourceCount => loaned;

    public int ConnectionsInUse => loaned;

    public async Task<IAsyncPooledResourceContext<IWampConnection>> LoanResource(CancellationToken cancellationToken)
    {
        if (disposed)
            throw new ObjectDisposedException(nameof(WampConnectionPool));

        await slots.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await DisposeAll(TakeExpired()).ConfigureAwait(false);

            while (TakeIdle() is { } connection)
            {
                try
                {
                    await connection.EnsureValid(cancellationToken).ConfigureAwait(false);
                    return Loan(connection);
                }
                catch (Exception)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // The loan was cancelled during the check: the connection goes back to the pool.
                        lock (idle)
                            idle.AddFirst((connection, clock.UtcNow));
                        throw;
                    }
                    // Invalidated, or its process no longer answers: it leaves the pool.
                    await connection.DisposeAsync().ConfigureAwait(false);
                }
            }

            return Loan(await createConnection(cancellationToken).ConfigureAwait(false));
        }
        catch
        {
            slots.Release();
            throw;
        }
    }

    private IAsyncPooledResourceContext<IWampConnection> Loan(IWampConnection connection)
    {
        Interlocked.Increment(ref loaned);
        return new LoanedConnection(this, connection);
    }

    private async Task Return(IWampConnection connection)
    {
        Interlocked.Decrement(ref loaned);
        List<IWampConnection> toDispose;
        lock (idle)
        {
            if (!disposed)
                idle.AddFirst((connection, clock.UtcNow));
            toDispose = disposed ? new List<IWampConnection> { connection } : new List<IWampConnection>();
        }
        slots.Release();
        await DisposeAll(toDispose.Concat(TakeExpired()).ToList()).ConfigureAwait(false);
        // A connection left idle is disposed once its idle time is up, even if the pool isn't used again.
        if (IdleCleanupDelay is { } delay)
            _ = Task.Delay(delay).ContinueWith(_ => DisposeAll(TakeExpired())).Unwrap();
    }

    private IWampConnection? TakeIdle()
    {
        lock (idle)
        {
            if (idle.First == null)
                return null;
            var connection = idle.First.Value.Connection;
            idle.RemoveFirst();
            return connection;
        }
    }

    private List<IWampConnection> TakeExpired()
    {
        lock (idle)
        {
            if (IdleCleanupDelay is not { } delay)
                return new List<IWampConnection>();
            var expiredBefore = clock.UtcNow - delay;
            var expired = idle.Where(i => i.IdleSince <= expiredBefore).ToList();
            expired.ForEach(i => idle.Remove(i));
            return expired.Select(i => i.Connection).ToList();
        }
    }

    private static Task DisposeAll(IReadOnlyCollection<IWampConnection> connections) =>
        Task.WhenAll(connections.Select(c => c.DisposeAsync().AsTask()));

    public async ValueTask DisposeAsync()
    {
        List<IWampConnection> connections;
        lock (idle)
        {
            disposed = true;
            connections = idle.Select(i => i.Connection).ToList();
            idle.Clear();
        }
        await DisposeAll(connections).ConfigureAwait(false);
    }

    // Handing the loan back returns the connection to the pool, once.
    private sealed class LoanedConnection : IAsyncPooledResourceContext<IWampConnection>
    {
        private readonly WampConnectionPool pool;
        private int returned;

        public LoanedConnection(WampConnectionPool pool, IWampConnection resource)
        {
            this.pool = pool;
            Resource = resource;
        }

        public IWampConnection Resource { get; }

        public ValueTask DisposeAsync() =>
            Interlocked.Exchange(ref returned, 1) == 0 ? new ValueTask(pool.Return(Resource)) : default;
    }
}
