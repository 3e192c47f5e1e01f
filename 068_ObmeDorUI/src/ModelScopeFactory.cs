/*
 * Builds a child lifetime scope for one model. The model resource is registered as itself, its
 * base types and its interfaces, and ModelModule is added. IModelResourceProvider is served from
 * the registered ModelResource.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI;

public static class ModelScopeFactory
{
    public static ILifetimeScope CreateScope(IModelResource modelResource, ILifetimeScope parentScope)
    {
        return parentScope.BeginLifetimeScope(builder =>
        {
            builder
                .RegisterInstance(modelResource)
                .AsSelfAndBaseTypes()
                .AsImplementedInterfaces();

            builder.RegisterModule<ModelModule>();

            builder.Register(c => new ModelResourceModelResourceProvider(c.Resolve<ModelResource>()))
                .As<IModelResourceProvider>();
        });
    }
}
