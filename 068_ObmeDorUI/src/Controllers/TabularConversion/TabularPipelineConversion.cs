/*
 * Rebuilds the pipelines of a copied model so that they fit a tabular semantic layer. The model's
 * pipeline sub-resources are read and turned into pipeline references bound to the new model's
 * repository. The pipeline whose loader is a date-settings loader is replaced by a freshly
 * generated date pipeline, or one is created if none exists. The converter then updates the other
 * pipelines against the new date loader. Finally the date pipeline is saved first and the rest
 * after it. Only the repository passed in is written to.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.TabularConverters;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Serialization;
using Resource = GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI.Controllers.TabularConversion
{
    public class TabularPipelineConversion : ITabularPipelineConversion
    {
        private readonly ITabularPipelineConverter _tabularModelConverter;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IPipelineHydrater _pipelineHydrater;
        private readonly IDataSourceHydrater _dataSourceHydrater;
        private readonly IProcessScriptHydrater _processScriptHydrater;
        private readonly ILastKnownPipelineDefinitionStateGenerator _lastKnownPipelineDefinitionStateGenerator;
        private readonly IResourceAncestryService _resourceAncestryService;

        public TabularPipelineConversion(
            ITabularPipelineConverter tabularModelConverter,
            IInsecureResourceService insecureResourceService,
            IPipelineHydrater pipelineHydrater,
            IDataSourceHydrater dataSourceHydrater,
            IProcessScriptHydrater processScriptHydrater,
            ILastKnownPipelineDefinitionStateGenerator lastKnownPipelineDefinitionStateGenerator,
            IResourceAncestryService resourceAncestryService)
        {
            _tabularModelConverter = tabularModelConverter;
            _insecureResourceService = insecureResourceService;
            _pipelineHydrater = pipelineHydrater;
            _dataSourceHydrater = dataSourceHydrater;
            _processScriptHydrater = processScriptHydrater;
            _lastKnownPipelineDefinitionStateGenerator = lastKnownPipelineDefinitionStateGenerator;
            _resourceAncestryService = resourceAncestryService;
        }

        /// <summary>
        /// Order matters. The date pipeline must exist before UpdatePipelines can receive its
        /// loader. It is also taken out of the list before that, so it is neither converted nor
        /// saved twice.
        /// </summary>
        public void ConvertPipelines(IModelResourceProvider modelResourceProvider, IRepository newModelRepository)
        {
            List<IPipeline> pipelines = GetPipelinesToConvert(modelResourceProvider, newModelRepository);
            IPipeline<IFromDateSettingsLoader> datePipeline = UpdateDatePipeline(pipelines, newModelRepository);
            _tabularModelConverter.UpdatePipelines(pipelines, datePipeline.Loader);
            newModelRepository.SaveOrCreate(datePipeline);
            pipelines.ForEach(r => newModelRepository.SaveOrCreate(r));
        }

        private List<IPipeline> GetPipelinesToConvert(IModelResourceProvider modelResourceProvider, IRepository newModelRepository)
        {
            // Each helper factory below is bound to newModelRepository, so the pipelines, data
            // sources and process scripts it resolves all point into the copied model.
            var subResourceProvider = new ModelSubResourcePropertiesProvider(modelResourceProvider, _insecureResourceService);
            var additionalDataSourcesProvider = new AdditionalDataSourcesProvider(newModelRepository, _insecureResourceService);
            var dataSourceReferenceFactory = new DataSourceReferenceFactory(newModelRepository, _dataSourceHydrater, additionalDataSourcesProvider);
            var processScriptReferenceFactory = new MutableProcessScriptReferenceFactory(newModelRepository, _processScriptHydrater);
            var commonOutputStepTemplateReferenceHydrater = new CommonOutputStepTemplateReferenceHydrater(_insecureResourceService, _lastKnownPipelineDefinitionStateGenerator, modelResourceProvider, _resourceAncestryService);
            var optimizeForWarehouseReportingProvider = new OptimizeForWarehouseReportingProvider(modelResourceProvider);
            var newPipelineReferenceFactory = new PipelineReferenceFactory(newModelRepository, _pipelineHydrater, dataSourceReferenceFactory, processScriptReferenceFactory, commonOutputStepTemplateReferenceHydrater, optimizeForWarehouseReportingProvider);

            // Each sub-resource becomes a reference state holding its domain id, resource id and
            // default-culture name. ToArray builds every reference before ResolveValid runs.
            // ToList returns a mutable list, because UpdateDatePipeline removes items from it.
            List<IPipeline> pipelines = subResourceProvider.Pipelines
                                                           .Select(p => new PipelineReferenceState(GetDomainId(p), p.Id, p.Name.DefaultCultureValue))
                                                           .Select(newPipelineReferenceFactory.CreatePipelineReference)
                                                           .ToArray()
                                                           .ResolveValid()
                                                           .ToList();

            return pipelines;
        }

        private static DomainObjectId GetDomainId(ResourceProperties resourceProperties)
        {
            // The cast throws InvalidCastException if a pipeline's extended properties are not
            // IModellerResourceProperties.
            return new DomainObjectId(((IModellerResourceProperties)resourceProperties.ExtendedProperties.Value).DomainId);
        }

        private IPipeline<IFromDateSettingsLoader> UpdateDatePipeline(List<IPipeline> pipelines, IRepository newModelRepository)
        {
            // SingleOrDefault throws if more than one pipeline has a date-settings loader. With
            // none, the else branch generates a new date pipeline.
            IPipeline oldDatePipeline = pipelines.SingleOrDefault(p => p.Loader is IFromDateSettingsLoader);
            IPipeline<IFromDateSettingsLoader> datePipeline;

            if(oldDatePipeline != null)
            {
                // The old date pipeline is removed from the list and deleted from the repository.
                // Otherwise the save loop in ConvertPipelines would write it back alongside its
                // replacement.
                pipelines.Remove(oldDatePipeline);
                newModelRepository.Delete(oldDatePipeline);
                datePipeline = _tabularModelConverter.GenerateNewDatePipelineFromOld(oldDatePipeline);
            }
            else
            {
                datePipeline = _tabularModelConverter.GenerateNewDatePipeline();          
            }

            // The generated pipeline is attached under a new Guid, so it gets its own resource
            // identity in the repository.
            newModelRepository.Attach(datePipeline, System.Guid.NewGuid());
            return datePipeline;
        }
    }
}
