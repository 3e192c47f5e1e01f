/*
 * Builds a child dependency-injection scope for one model resource, layered on the parent scope
 * given at construction. Each Create call registers the model instance, the ModelModule
 * registrations, the static current-user resource service and a fresh session id, so services
 * resolved from the returned scope see that particular model.
 */
using System;
using JetBrains.Annotations;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers;

[PublicAPI]
public class ModelScopeFactory
{
    private readonly ILifetimeScope parentScope;

    public ModelScopeFactory(ILifetimeScope parentScope)
    {
        this.parentScope = parentScope;
    }

    public ILifetimeScope Create(ModelResource modelResource)
    {
        return parentScope.BeginLifetimeScope(builder => CreateModelScope(builder, modelResource));
    }

    private static void CreateModelScope(ContainerBuilder builder, ModelResource model)
    {
        builder
            .RegisterInstance(model)
            .AsSelfAndBaseTypes()
            .AsImplementedInterfaces();

        builder.RegisterModule<ModelModule>();

        // Forwards the two parameter-provider interfaces to whatever IModel resolves to in this
        // scope instead of registering a separate implementation.
        builder.Register<IModel>(c => c.Resolve<IModel>())
            .As<IMutableParameterProvider>()
            .As<IParameterProvider>();

        builder.Register(c => new ModelResourceModelResourceProvider(c.Resolve<ModelResource>()))
            .As<IModelResourceProvider>();

        builder.RegisterInstance(CurrentUserResourceService.Static)
            .As<IUserResourceService>()
            .As<IContextualResourceService>();

        // A new GUID is generated on every Create call, so each model scope carries its own
        // session id.
        builder.RegisterInstance(new SessionId(Guid.NewGuid().ToString()))
            .As<SessionId>();
    }
}
