/*
 * Hands out a pooled resource and, on asynchronous disposal, passes it back through the return
 * callback. If that callback throws ObjectDisposedException, the resource is destroyed through the
 * dispose callback instead. Any other exception is dropped.
 */
using Pelvazo.Attributes;
using System;
using System.Threading.Tasks;

namespace Pelvazo.Pooling
{
  public class AsyncPooledResourceContext<T> : IAsyncPooledResourceContext<T>
  {
    private readonly Func<T, Task> _makeResourceAvailable;
    private readonly Func<T, Task> _disposeResource;
    /// <summary>
    /// Set after the first Dispose call, even one whose callbacks threw; later calls, including the
    /// finalizer's, skip the callbacks entirely.
    /// </summary>
    private bool _isDisposed;

    internal AsyncPooledResourceContext([Required] T resource,
                                        [Required] Func<T, Task> makeResourceAvailable,
                                        [Required] Func<T, Task> disposeResource)
    {
      Resource = resource;
      _makeResourceAvailable = makeResourceAvailable;
      _disposeResource = disposeResource;
    }

    /// <inheritdoc />
    public T Resource { get; }

    ~AsyncPooledResourceContext()
    {
      // With false no callback runs, so this only marks the context disposed; the wait caps the
      // finalizer thread at 30 seconds.
      Dispose(false)
           .Wait(TimeSpan.FromSeconds(30));
    }

    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
      await Dispose(true)
           .ConfigureAwait(false);
    }

    protected async Task Dispose(bool disposeManagedResources)
    {
      if (!_isDisposed)
      {
        if (disposeManagedResources)
        {
          // Failures from either callback, including a dispose callback that throws, are swallowed
          // so disposal never throws to the caller.
          try
          {
            try
            {
              await _makeResourceAvailable(Resource)
                   .ConfigureAwait(false);
            }
            catch(ObjectDisposedException)
            {
              // The resource could not be handed back, so it is released here instead of being
              // left alive outside the pool.
              await _disposeResource(Resource)
                   .ConfigureAwait(false);
            }
          }
          catch(Exception)
          {
          }
        }

        _isDisposed = true;
      }
    }
  }
}
