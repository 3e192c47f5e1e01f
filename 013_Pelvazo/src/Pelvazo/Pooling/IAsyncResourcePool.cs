namespace Pelvazo.Pooling
{
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  using Pelvazo.Attributes;

  /// <summary>
  /// A thread-safe pool of objects provided by the user, and behaving in a manner to optimize instantiation of objects.
  /// Note that there are generally 2 ways to implement this, one in which we auto-dispose all items after they've been returned to pool, otherwise it's the user's 
  /// responsibility to destroy things. Both implementations are valid. The second implementation is useful to do something like MegaApiClient where they will only give out a single item at
  /// a time
  /// </summary>
  public interface IAsyncResourcePool<T> : IAsyncDisposable
  {
    /// <summary>
    /// Returns a new object whether a new element is created or whether one is already in the queue.
    /// </summary>
    Task<IAsyncPooledResourceContext<T>> LoanResource(CancellationToken cancellationToken);

    /// <summary>
    /// The amount of resources currently out.
    /// </summary>
    int LoanedResourceCount { get; }

    /// <summary>
    /// The amount of time to allow a pooled resource to idle before cleaning it up. You should not set this to a time that is shorter
    /// than the time between checking. Also should not attempt to do this faster than 5 seconds.
    /// Typically this value is useful for leaving open connections and resources for a time, but then removing them to allow the memory
    /// to be freed in the event the resource manager is no longer in use.
    /// 
    /// Aka, fire up a service to do some random task that took 10 minutes. Normally we would want a queue and the processing to be void
    /// when this went idle. Instead, we need to fire up DB connections for a variety of things. Once instantiated unfortunately it holds
    /// references to unmanaged resources as long as the service is alive possibly forever.  To mitigate this, we can set this value such that
    /// after the idle timeout, attempts to trim the idle total number of resources as long as this process is being configured.
    /// </summary>
    TimeSpan? IdleCleanupDelay { get; set; }
  }

  /// <summary>
  /// Used by ResourcePool for resources implementing IDisposable; resources that are only
  /// IAsyncDisposable bypass it. Implementations choose the timing. For example,
  /// InstantDisposalStrategy disposes at once and logs failures instead of throwing.
  /// </summary>
  public interface IDisposalStrategy
  {
    /// <summary>
    /// Triggers whatever disposal mechanism. Usually instant, occasionally delayed (for database stuff). Doesn't need to dispose the resource,
    /// that's already handled. If you're inside a using, a const statement will dispose this instance but won't delay.
    /// </summary>
    /// <param name="resource"></param>
    void DisposeResource([NotNull] IDisposable resource);
  }
}
