/*
 * Registers the services that model processing uses against the published model. The reference
 * factories and providers are bound to their interfaces, and the published model resource is
 * exposed under four service types. These come from one lookup that runs through the injected
 * finder at resolve time, which also feeds a version provider registered as a single instance.
 */
using ObmeDor.Core.DomainModel;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Processing;

public class ModelProcessingModule
{
    /// <summary>
    /// This is captured at construction and used only inside the registration delegate, so the
    /// lookup happens when the container resolves the service, not during Configure.
    /// </summary>
    private readonly IFindPublishedModelResource findPublishedModelResource;

    public ModelProcessingModule(IFindPublishedModelResource findPublishedModelResource)
    {
        this.findPublishedModelResource = findPublishedModelResource;
    }

    public void Configure(ContainerBuilder builder)
    {
        builder.RegisterType<PublishedPipelineReferenceFactory>().As<IPipelineReferenceFactory>();
        builder.RegisterType<PublishedModelSubResourcePropertiesProvider>().As<IModelSubResourcePropertiesProvider>();
        builder.RegisterType<PublishedValidatedSolutionFolderWithErrorsProvider>().As<IValidatedSolutionFolderWithErrorsProvider>();

        builder.RegisterType<PublishedDataSourceReferenceFactory>().As<IDataSourceReferenceFactory>();
        builder.RegisterType<PublishedMutableProcessScriptReferenceFactory>().As<IMutableProcessScriptReferenceFactory>();

        // Resolves the current ModelResource and looks up its published counterpart, so any of the
        // four service types can resolve to null when none is found. No lifetime is set here.
        builder.Register(c => findPublishedModelResource.GetPublishedModelResource(c.Resolve<ModelResource>()).OrNull())
               .As<IPublishedModelResource>()
               .As<ModellerResource<IModelState>>()
               .As<IModelResourceBase>()
               .As<GarmeFen.Core.Resources.Resource>();

        // This is marked SingleInstance, so the provider is built once and keeps the published
        // resource that was resolved on its first request.
        builder.Register(c => new PublishedModelResourceVersionProvider(c.Resolve<IPublishedModelResource>()))
               .SingleInstance()
               .As<IPublishedModelVersionProvider>();
        builder.RegisterType<ProcessModelResourceJob>().As<IProcessModelResourceJob>();
    }
}
