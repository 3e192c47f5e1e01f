using Pelvazo.Attributes;
using System;

namespace Pelvazo.Pooling
{
  /// <summary>
  /// Hands the resource back to the pool on disposal. Only the first dispose does anything.
  /// </summary>
  public class PooledResourceContext<T> : IPooledResourceContext<T>
  {
    private readonly Action<T> _makeResourceAvailable;
    private readonly Action<T> _disposeResource;
    private bool _isDisposed;

    internal PooledResourceContext([Required] T resource,
                                   [Required] Action<T> makeResourceAvailable,
                                   [Required] Action<T> disposeResource)
    {
      Resource = resource;
      _makeResourceAvailable = makeResourceAvailable;
      _disposeResource = disposeResource;
    }

    /// <inheritdoc />
    public T Resource { get; }

    public void Dispose()
    {
      if (_isDisposed)
      {
        return;
      }
      _isDisposed = true;
      try
      {
        _makeResourceAvailable(Resource);
      }
      catch (ObjectDisposedException)
      {
        // The pool has shut down, so the resource is destroyed instead of returned.
        _disposeResource(Resource);
      }
    }
  }
}
