/*
 * Extends the background runner with WithConfiguration, which takes a container-builder action and
 * returns a runner of the same interface.
 */
using Pelvazo.DependencyInjection;
using Pelvazo.Threading;

namespace ObmeDor.UICore;

public interface IModellerViewScopedBackgroundRunner : IBackgroundRunner
{
    IModellerViewScopedBackgroundRunner WithConfiguration(Action<ContainerBuilder> configurationAction);
}
