/*
 * Fills a summary container for one published model. The given resource is registered as the
 * Resource and IModelResourceBase instance. The reference factories, sub-resource property
 * provider and solution folder provider are registered in their published variants.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Validation;

namespace ObmeDor.UI.Modules
{
    public class PublishedModelSummaryModule : ISummaryModule<PublishedModelResource>
    {
        public void Configure(ContainerBuilder builder, PublishedModelResource item)
        {
            // The caller's own object is registered, so every resolve of Resource or
            // IModelResourceBase in this container returns that same item.
            builder.RegisterInstance(item).As<Resource>().As<IModelResourceBase>();
            builder.RegisterType<PublishedPipelineReferenceFactory>().As<IPipelineReferenceFactory>(); 
            builder.RegisterType<PublishedDataSourceReferenceFactory>().As<IDataSourceReferenceFactory>();
            builder.RegisterType<PublishedMutableProcessScriptReferenceFactory>().As<IMutableProcessScriptReferenceFactory>();
            builder.RegisterType<PublishedModelSubResourcePropertiesProvider>().As<IModelSubResourcePropertiesProvider>();
            builder.RegisterType<PublishedValidatedSolutionFolderWithErrorsProvider>().As<IValidatedSolutionFolderWithErrorsProvider>();
        }
    }
}
