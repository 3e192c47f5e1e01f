/*
 * Registers the services a model publish run needs: reference factories, the sub-resource
 * properties provider, the publish job and a shared published-version provider. ModelResource
 * itself must already be registered in the same container.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Processing;

public class ModelPublishingModule
{
    public void Configure(ContainerBuilder builder)
    {
        builder.RegisterType<PipelineReferenceFactory>().As<IPipelineReferenceFactory>();
        builder.RegisterType<ModelSubResourcePropertiesProvider>().As<IModelSubResourcePropertiesProvider>();
        builder.RegisterType<DataSourceReferenceFactory>().As<IDataSourceReferenceFactory>();
        builder.RegisterType<MutableProcessScriptReferenceFactory>().As<IMutableProcessScriptReferenceFactory>();
        // All three base types resolve through the existing ModelResource registration, so they
        // get whatever instance that registration supplies.
        builder.Register(factory: c => c.Resolve<ModelResource>()).As<ModellerResource<IModelState>>().As<IModelResourceBase>().As<GarmeFen.Core.Resources.Resource>();
        builder.RegisterType<ProcessAndPublishModelResourceJob>().As<IProcessModelResourceJob>();

        // SingleInstance gives one version provider per container, built on first use from the
        // model resource and the sub-resource provider.
        builder.Register(factory: c => new ModelResourceVersionProvider(modelResource: c.Resolve<ModelResource>(), subResourcePropertiesProvider: c.Resolve<IModelSubResourcePropertiesProvider>())).SingleInstance()
            .As<IPublishedModelVersionProvider>();
    }
}
