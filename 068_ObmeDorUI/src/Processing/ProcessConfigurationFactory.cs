/*
 * Builds the ModelProcessConfiguration for a queued model-processing work item. CreateFrom copies
 * the serialized settings into a domain record, loads the model and looks up its published
 * version. It then adjusts the record with non-destructive `with` copies: both publish flags are
 * forced on when no published model exists, cube options are cleared when the warehouse-only judge
 * says so, and both parallelism values are capped by the configured thread maxima. The order
 * matters because IsWarehouseOnly reads the content as already changed by the first adjustment.
 */
namespace ObmeDor.UI.Processing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.IncrementalLoad;
    using ObmeDor.DataSource.Schema;
    using ObmeDor.UI.Resources;
    using ObmeDor.Core.DomainModel.Processing.Scripts;

    [SingleInstance(As = new[] { typeof(IProcessConfigurationFactory) })]
    public class ProcessConfigurationFactory : IProcessConfigurationFactory
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge;
        private readonly IFindPublishedModelResource findPublishedModelResource;
        // These are the upper bounds for parallel materialization; a Value of 0 means no cap, as
        // handled in LimitToMaxThreadSetting.
        private readonly MaxModelProcessingSourceThreads maxSourceThreads;
        private readonly MaxModelProcessingWarehouseThreads maxResultThreads;

        public ProcessConfigurationFactory(
            IInsecureResourceService insecureResourceService,
            IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge,
            IFindPublishedModelResource findPublishedModelResource,
            MaxModelProcessingSourceThreads maxSourceThreads,
            MaxModelProcessingWarehouseThreads maxResultThreads)
        {
            this.insecureResourceService = insecureResourceService;
            this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
            this.findPublishedModelResource = findPublishedModelResource;
            this.maxSourceThreads = maxSourceThreads;
            this.maxResultThreads = maxResultThreads;
        }

        public ModelProcessConfiguration CreateFrom(ModelProcessWorkItem workItem)
        {
            var content = CreateFromSerializedProcessConfiguration(workItem.ProcessConfiguration);
            var model = this.insecureResourceService.GetForRead<ModelResource>(workItem.ModelId);

            Maybe<IModelResourceBase> publishedModel = new PublishedModelResourceProvider(model, this.findPublishedModelResource)
                .GetPublishedModelResource();

            // The Maybe is treated as a non-generic IEnumerable, so None is true exactly when no
            // published model was found.
            if (CollectionExtensions.None((IEnumerable)publishedModel))
            {
                // clear no-cube just in case someone uploaded (rather than published) a warehouse-only model before the API code that checked for no-cube before this change
                content = content with { PublishCube = true, PublishWarehouse = true };
            }

            // Example: with no published model, the step above sets PublishCube and
            // PublishWarehouse to true. If the judge then reports the model warehouse-only, this
            // step sets PublishCube back to false along with the three cube processing flags, and
            // PublishWarehouse stays true.
            if (this.IsWarehouseOnly(content, model, publishedModel))
            {
                // we only process warehouse, so our processing is simpler and we remove no-cube-related options
                content = content with
                {
                    PublishCube = false,
                    ProcessCubeOffline = false,
                    BackupCube = false,
                    ProcessCube = false
                };
            }

            // When the work item asks to inherit parallel settings, the model's own ProcessOptions
            // values replace the work item's values before they are capped.
            var inheritParallelSettingsFromModel = workItem.ProcessConfiguration.InheritParallelSettingsFromModel;
            return content with
            {
                MaxParallelMaterializeResult = LimitToMaxThreadSetting(
                    inheritParallelSettingsFromModel ? model.Data.ProcessOptions.MaxParallelMaterializeResult : content.MaxParallelMaterializeResult,
                    this.maxResultThreads.Value),
                MaxParallelMaterializeSource = LimitToMaxThreadSetting(
                    inheritParallelSettingsFromModel ? model.Data.ProcessOptions.MaxParallelMaterializeSource : content.MaxParallelMaterializeSource,
                    this.maxSourceThreads.Value)
            };
        }

        // Example: value 8 with maxThreads 4 gives 4, value 2 with maxThreads 4 gives 2, and
        // maxThreads 0 returns 8 unchanged.
        private static int LimitToMaxThreadSetting(int value, int maxThreads)
        {
            if (maxThreads == 0)
            {
                // no limit
                return value;
            }

            return Math.Min(value, maxThreads);
        }

        // If this run publishes the model, the model as loaded is judged. Otherwise the published
        // version is judged, and the loaded model is used when none was found.
        private bool IsWarehouseOnly(ModelProcessConfiguration processConfiguration, IModelResource modelResource, Maybe<IModelResourceBase> publishedModel)
        {
            var modelToCheckForNoCube = processConfiguration.PublishModel()
                ? modelResource
                : publishedModel.Or(modelResource);

            return this.warehouseOnlyModelJudge.IsWarehouseOnly(modelToCheckForNoCube);
        }

        // Copies the settings field by field. Id lists are wrapped in their domain id types and
        // companies in CompanyValue, each materialised with ToList. Arguments are positional, so
        // their order must match the record's constructor parameters.
        private static ModelProcessConfiguration CreateFromSerializedProcessConfiguration(XmlSerializableProcessConfiguration processConfiguration)
        {
            return new ModelProcessConfiguration(
                processConfiguration.PublishWarehouse,
                processConfiguration.PublishCube,
                processConfiguration.ProcessWarehouse,
                processConfiguration.MigrateSourceData,
                processConfiguration.SkipPreviouslyMigratedPipelines,
                processConfiguration.MaterializeResult,
                processConfiguration.ExcludeDependencies,
                processConfiguration.ProcessCube,
                processConfiguration.ProcessCubeOffline,
                processConfiguration.BackupCube,
                processConfiguration.ProcessDataLoadType,
                processConfiguration.MaxParallelMaterializeResult,
                processConfiguration.MaxParallelMaterializeSource,
                processConfiguration.SelectedPipelineIds.Select(id => new DomainObjectId(id)).ToList(),
                processConfiguration.AllPipelinesSelected,
                processConfiguration.SelectedDataScriptIds.Select(id => new ProcessScriptId(id)).ToList(),
                processConfiguration.AllDataScriptsSelected,
                processConfiguration.SelectedDataSourceIds.Select(id => new DomainObjectId(id)).ToList(),
                processConfiguration.AllDataSourcesSelected,
                processConfiguration.SelectedCompanies.Select(c => new CompanyValue(c)).ToList(),
                processConfiguration.AllCompaniesSelected,
                processConfiguration.RunWarehouseMaintenance,
                processConfiguration.Reorganize);
        }
    }
}
