/*
 * Shares one loaned context per managed thread. The first GetResourceContext on a thread loans
 * from the inner pool and caches that context by thread id. Later calls on the same thread get the
 * same context, with its reference count raised. Each Dispose lowers the count, and at zero the
 * inner context is disposed and the dictionary entry is removed.
 */
namespace Pelvazo.Pooling
{
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Threading;

  /// <summary>
  /// Serves a resource per hardware thread when requested.
  /// </summary>
  public class ThreadSharedResourcePool<T> : IResourcePool<T>
  {
    private IResourcePool<T> innerPool;
    private readonly ConcurrentDictionary<int, ThreadResourceContext<T>> _contextsPerThread;

    public ThreadSharedResourcePool(IResourcePool<T> innerResourcePool)
    {
      this.innerPool = innerResourcePool;
      _contextsPerThread = new ConcurrentDictionary<int, ThreadResourceContext<T>>();
    }

    public IPooledResourceContext<T> GetResourceContext()
    {
      var context = _contextsPerThread.GetOrAdd(Thread.CurrentThread.ManagedThreadId,
                                               _ => new ThreadResourceContext<T>(this, innerPool.GetResourceContext()));
      // Raised after GetOrAdd, so a new context starts at zero and the first call leaves it at
      // one.
      context.AddReference();
      return context;
    }

    private void ReleaseThread(int threadId, object context)
    {
      var entry = new KeyValuePair<int, ThreadResourceContext<T>>(threadId, (ThreadResourceContext<T>)context);
      // Casting to ICollection makes Remove match key and value together, so a newer context
      // stored under the same thread id is left in place.
      _ = ((ICollection<KeyValuePair<int, ThreadResourceContext<T>>>)_contextsPerThread).Remove(entry);
    }

    class ThreadResourceContext<TContext> : IPooledResourceContext<TContext>
    {
      private readonly ThreadSharedResourcePool<TContext> _sourcePool;
      private readonly IPooledResourceContext<TContext> _innerContext;
      /// <summary>
      /// Changed atomically. Removal keys on the thread that created this context.
      /// </summary>
      private int _referenceCount;
      private readonly int _threadId;

      public ThreadResourceContext(ThreadSharedResourcePool<TContext> sourcePool, IPooledResourceContext<TContext> innerContext)
      {
        _sourcePool = sourcePool;
        _innerContext = innerContext;
        // Set while GetOrAdd runs on the requesting thread, so it equals the dictionary key.
        _threadId = Thread.CurrentThread.ManagedThreadId;
      }

      public void Dispose()
      {
        int remaining = Interlocked.Decrement(ref _referenceCount);

        if (remaining == 0)
        {
          _innerContext.Dispose();
          _sourcePool.ReleaseThread(_threadId, this);
        }
      }

      public TContext Resource => _innerContext.Resource;

      public void AddReference()
      {
        Interlocked.Increment(ref _referenceCount);
      }
    }

    public void Dispose()
    {
      innerPool.Dispose();
    }
  }
}
