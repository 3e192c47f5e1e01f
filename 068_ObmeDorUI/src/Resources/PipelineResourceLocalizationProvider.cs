/*
 * Produces the localizable strings for a pipeline resource. Generic resource strings come first,
 * followed by strings from the pipeline domain object hydrated from the resource's data. Hydration
 * needs reference factories tied to this resource, so a child lifetime scope registers it as
 * Resource and resolves them there.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Modules;

namespace ObmeDor.UI.Resources
{
    public class PipelineResourceLocalizationProvider : IResourceLocalizationProvider<PipelineResource>
    {
        private readonly IPipelineLocalizationProvider pipelineProvider;
        private readonly IResourceLocalizationProvider<GarmeFen.Core.Resources.Resource> resourceProvider;
        private readonly IPipelineHydrater pipelineHydrater;
        private readonly ILifetimeScope parentScope;

        public PipelineResourceLocalizationProvider(IPipelineLocalizationProvider pipelineProvider,
            IResourceLocalizationProvider<GarmeFen.Core.Resources.Resource> resourceProvider, IPipelineHydrater pipelineHydrater, ILifetimeScope parentScope)
        {
            this.pipelineProvider = pipelineProvider;
            this.resourceProvider = resourceProvider;
            this.pipelineHydrater = pipelineHydrater;
            this.parentScope = parentScope;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(PipelineResource resource)
        {
            // The ToList at the end is required. The pipeline provider's iterator is lazy, so
            // without it enumeration would happen after the scope that resolved the hydration
            // services has been disposed.
            using (var containerScope = parentScope.BeginLifetimeScope(builder =>
            {
                builder.RegisterInstance(resource)
                    .As<GarmeFen.Core.Resources.Resource>();
            }))
            {
                // These five services come from the child scope, where the resource is registered,
                // rather than from parentScope. They are used only for this one hydration.
                var pipelineReferenceFactory = containerScope.Resolve<IPipelineReferenceFactory>();
                var dataSourceReferenceFactory = containerScope.Resolve<IDataSourceReferenceFactory>();
                var scriptReferenceFactory = containerScope.Resolve<IMutableProcessScriptReferenceFactory>();
                var pipelineReferenceHydrater = containerScope.Resolve<ICommonOutputStepTemplateReferenceHydrater>();
                var provider = containerScope.Resolve<IOptimizeForWarehouseReportingProvider>();

                return resourceProvider.LocalizableStrings(resource)
                    .Concat(pipelineProvider.LocalizableStrings(pipelineHydrater.Hydrate(resource.Data,
                        pipelineReferenceFactory,
                        dataSourceReferenceFactory, scriptReferenceFactory, pipelineReferenceHydrater, provider)))
                    .ToList();
            }
        }
    }
}
