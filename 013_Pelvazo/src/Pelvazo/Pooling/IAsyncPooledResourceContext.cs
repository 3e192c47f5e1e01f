namespace Pelvazo.Pooling
{
  using System;

  /// <summary>
  /// An object that will manage the disposal of a resource, and in some cases (pooling) returns
  /// a resource to the parent pool with proper logic. If you simply call Resource, you'll be
  /// holding the actual resource, which would then need to be disposed in the normal fashion, and in this
  /// case, would not be returned to the pool.
  /// When you call Dispose on this class, its logic will ensure that the resource is properly used, as defined by the
  /// original pool parameters.
  ///
  /// Pooling mechanisms should use an IDisposable derived instance to implement disposal of its RAII resources
  /// which come into existence when a context is loaned out.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface IAsyncPooledResourceContext<out T> : IAsyncDisposable
  {
    /// <summary>
    /// The out variance lets a context of a derived type be used as a context of its base type.
    /// </summary>
    T Resource { get; }
  }
}
