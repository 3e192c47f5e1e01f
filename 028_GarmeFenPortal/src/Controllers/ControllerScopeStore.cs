/*
 * Keeps one lifetime scope per controller instance for the whole application, so a scope can be
 * found and disposed when its controller is released. Set disposes any scope it replaces, Release
 * removes and disposes one, and Dispose releases all of them.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Web.Mvc;

using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Controllers
{
  /// <summary>
  /// Provides a persistent storage location for controller scopes to make sure releasing works correctly.
  /// </summary>
  [SingleInstance(As = [typeof(IControllerScopeStore)])]
  public class ControllerScopeStore : IControllerScopeStore, IDisposable
  {
    private readonly ConcurrentDictionary<IController, ILifetimeScope>
      _controllerLifetimes = new ConcurrentDictionary<IController, ILifetimeScope>();

    /// <summary>
    /// The indexer throws KeyNotFoundException when Set was never called for this controller or it
    /// was already released.
    /// </summary>
    public ILifetimeScope Get(IController controller) 
      => _controllerLifetimes[controller];

    public void Set(IController controller, ILifetimeScope scope)
      => _controllerLifetimes.AddOrUpdate(controller, scope, (c, oldScope) =>
      {
        oldScope?.Dispose();
        return scope;
      });

    public void Release(IController controller)
    {
      // TryRemove makes a second Release of the same controller a no-op, so its scope is disposed
      // only once.
      if (_controllerLifetimes.TryRemove(controller, out var lifetimeScope))
      {
        lifetimeScope.Dispose();
      }
    }

    public void Dispose()
      => _controllerLifetimes.Keys.ToList().ForEach(Release);
  }
}
