/*
 * Declares a background runner that can take extra container configuration and returns a runner of
 * the same interface, so the calls can be chained.
 */
using System;
using Pelvazo.DependencyInjection;
using Pelvazo.Threading;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceViewStateScopedBackgroundRunner : IBackgroundRunner
    {
        IResourceViewStateScopedBackgroundRunner WithConfiguration(Action<ContainerBuilder> configurationAction);
    }
}
