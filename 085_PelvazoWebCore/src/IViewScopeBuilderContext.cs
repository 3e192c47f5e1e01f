/*
 * A fluent builder: the With methods take container configuration actions and return a context for
 * further calls. BeginScope then opens the lifetime scope.
 */
using System;
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core
{
    public interface IViewScopeBuilderContext
    {
        IViewScopeBuilderContext WithConfiguration(Action<ContainerBuilder> configurationAction);
        IViewScopeBuilderContext WithRegisteredConfiguration<TModule>(Action<TModule, ContainerBuilder> configurationAction) where TModule : class;

        ILifetimeScope BeginScope();
    }
}
