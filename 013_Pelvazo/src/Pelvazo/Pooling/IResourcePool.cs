namespace Pelvazo.Pooling
{
  using System;

  /// <summary>
  /// A thread-safe pool of objects provided by the user, and behaving in a manner to optimize instantiation of objects.
  /// Note that there are generally 2 ways to implement this, one in which we auto-dispose all items after they've been returned to pool, otherwise it's the user's 
  /// responsibility to destroy things. Both implementations are valid. The second implementation is useful to do something like MegaApiClient where they will only give out a single item at
  /// a time
  /// </summary>
  public interface IResourcePool<out T> : IDisposable
  {
    /// <summary>
    /// Returns a new object whether a new element is created or whether one is already in the queue.
    /// </summary>
    IPooledResourceContext<T> GetResourceContext();
  }
}
