namespace Pelvazo.Pooling
{
  using Serilog;

  using System;
  using System.Threading;
  using Pelvazo.Attributes;

  /// <summary>
  /// Disposes a pool's resource on a thread of its own, so the caller returning or trimming it
  /// does not wait for a slow close (a server connection); failures are logged, not thrown, as
  /// InstantDisposalStrategy does.
  /// </summary>
  public class NewThreadDisposalStrategy : IDisposalStrategy
  {
    public void DisposeResource([NotNull] IDisposable resource)
    {
      if (resource == null)
      {
        throw new ArgumentNullException(nameof(resource));
      }

      var thread = new Thread(() =>
      {
        try
        {
          resource.Dispose();
          Log.Verbose("Disposed resource of type {resourceType}", resource.GetType().Name);
        }
        catch (Exception exc)
        {
          Log.Warning(exc, "Error disposing of instance");
        }
      })
      {
        IsBackground = true
      };
      thread.Start();
    }
  }
}
