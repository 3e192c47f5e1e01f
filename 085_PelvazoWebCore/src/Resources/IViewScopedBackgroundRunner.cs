using System;
using Pelvazo.DependencyInjection;
using Pelvazo.Threading;

namespace Pelvazo.Web.Core.Resources;

/// <summary>
/// A background runner whose work runs in a scope built for the current view; further container
/// configuration can be stacked onto that scope.
/// </summary>
public interface IViewScopedBackgroundRunner : IBackgroundRunner
{
    IViewScopedBackgroundRunner WithConfiguration(Action<ContainerBuilder> configurationAction);
}
