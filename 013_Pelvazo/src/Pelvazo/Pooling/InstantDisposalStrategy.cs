/*
 * Disposes a resource at once on the calling thread. Null is rejected, and any exception from
 * Dispose is logged, not rethrown.
 */
namespace Pelvazo.Pooling
{
  using Serilog;

  using System;
  using Pelvazo.Attributes;

  public class InstantDisposalStrategy : IDisposalStrategy
  {
    public void DisposeResource([NotNull] IDisposable resource)
    {
      if (resource == null)
      {
        throw new ArgumentNullException(nameof(resource));
      }

      try
      {
        resource.Dispose();
        Log.Verbose("Disposed resource of type {resourceType}", resource.GetType().Name);
      }
      catch (Exception exc)
      {
        // Swallowed after logging, so a caller such as the pool's drain loop keeps going.
        Log.Warning(exc, "Error disposing of instance");
      }
    }
  }
}
