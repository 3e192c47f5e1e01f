namespace Pelvazo.Pooling
{
  using System.Collections.Concurrent;
  using System.Threading;

  /// <summary>
  /// Serves a resource per hardware thread when requested.
  /// </summary>
  public class ThreadSharedResourcePool<T> : IResourcePool<T>
  {
    private IResourcePool<T> innerPool;
    /// <summary>
    /// Keyed by managed thread id, so nested loans on one thread share a single inner loan.
    /// </summary>
    private readonly ConcurrentDictionary<int, ThreadResourceContext<T>> _contextsPerThread;

    public ThreadSharedResourcePool(IResourcePool<T> innerResourcePool)
    {
      this.innerPool = innerResourcePool;
      _contextsPerThread = new ConcurrentDictionary<int, ThreadResourceContext<T>>();
    }

    public IPooledResourceContext<T> GetResourceContext()
    {
      // Only the first loan on a thread takes from the inner pool. Later loans reuse it and raise
      // the count.
      var context = _contextsPerThread.GetOrAdd(Thread.CurrentThread.ManagedThreadId,
                                               _ => new ThreadResourceContext<T>(this, innerPool.GetResourceContext()));
      context.AddReference();
      return context;
    }

    private void ReleaseCurrentThread()
    {
      _ = _contextsPerThread.TryRemove(Thread.CurrentThread.ManagedThreadId, out _);
    }

    class ThreadResourceContext<TContext> : IPooledResourceContext<TContext>
    {
      private readonly ThreadSharedResourcePool<TContext> _sourcePool;
      private readonly IPooledResourceContext<TContext> _innerContext;
      /// <summary>
      /// Changed without locking. Lookup and removal both key on the current thread.
      /// </summary>
      private int _referenceCount;

      public ThreadResourceContext(ThreadSharedResourcePool<TContext> sourcePool, IPooledResourceContext<TContext> innerContext)
      {
        _sourcePool = sourcePool;
        _innerContext = innerContext;
      }

      public void Dispose()
      {
        _referenceCount--;

        // When the last reference on the thread is disposed, the inner loan is disposed and the
        // entry removed, so the next call takes a fresh loan.
        if (_referenceCount == 0)
        {
          _innerContext.Dispose();
          _sourcePool.ReleaseCurrentThread();
        }
      }

      public TContext Resource => _innerContext.Resource;

      public void AddReference()
      {
        _referenceCount++;
      }
    }

    /// <summary>
    /// Disposes only the inner pool. Per-thread contexts still held are not disposed here.
    /// </summary>
    public void Dispose()
    {
      innerPool.Dispose();
    }
  }
}
