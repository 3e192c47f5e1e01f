/*
 * Turns a serialized process configuration from a work item into the ProcessOptions a run actually
 * uses. The options are adjusted against the stored model and its published counterpart. First the
 * serialized fields are copied into a ProcessOptions record. Publishing is then forced on when the
 * model has no published version, and every cube step is turned off when the model is judged
 * warehouse-only. Last, the two parallelism limits are taken either from the model or from the
 * configuration, and capped by the host-wide thread maxima. The steps are ordered: the
 * warehouse-only check reads ShouldPublish from the options after the publishing override.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Resources;
using ProcessConfiguration = ObmeDor.Core.DomainModel.Processing.ProcessOptions;

namespace ObmeDor.UI.Processing;

/// <summary>
/// Registered as a single instance, so the injected judges, resolvers and thread maxima are shared
/// by all callers.
/// </summary>
[SingleInstance(As = new[] { typeof(IProcessOptionsFactory) })]
public class ProcessOptionsFactory : IProcessOptionsFactory
{
    private readonly IInsecureResourceService insecureResourceService;

    private readonly IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge;

    private readonly IFindPublishedModelResource findPublishedModelResource;

    // Host-wide cap applied to MaxParallelMaterializeSource.
    private readonly MaxModelProcessingSourceThreads maxSourceThreads;

    // Host-wide cap applied to MaxParallelMaterializeResult.
    private readonly MaxModelProcessingWarehouseThreads maxResultThreads;

    public ProcessOptionsFactory(
        IInsecureResourceService insecureResourceService,
        IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge,
        IFindPublishedModelResource findPublishedModelResource,
        MaxModelProcessingSourceThreads maxSourceThreads,
        MaxModelProcessingWarehouseThreads maxResultThreads
    )
    {
        this.insecureResourceService = insecureResourceService;
        this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        this.findPublishedModelResource = findPublishedModelResource;

        this.maxSourceThreads = maxSourceThreads;
        this.maxResultThreads = maxResultThreads;
    }

    public Core.DomainModel.Processing.ProcessOptions CreateFrom(ModelProcessWorkItem workItem)
    {
        var options = CreateFromSerializedProcessConfiguration(workItem.ProcessConfiguration);
        // Loads the model resource for reading, whatever the configuration says.
        var modelResource = insecureResourceService.GetForRead<ModelResource>(workItem.ModelId);

        var publishedModel = new PublishedModelResourceProvider(modelResource, findPublishedModelResource)
            .GetPublishedModelResource()
            .Maybe();
        
        // A model that has never been published gets both publish flags set, regardless of what
        // the serialized configuration asked for.
        if (publishedModel.None())
            options = options with { PublishCube = true, PublishWarehouse = true };

        // Runs after the publish override, so the published model (if any) and the adjusted
        // options decide which resource is judged.
        if (IsWarehouseOnly(options, modelResource, publishedModel.Select(p => (IModelResourceBase)p)))
        {
            // A warehouse-only model cannot take part in cube publishing, processing, offline
            // processing or backup. All four flags are cleared, while the warehouse flags stay as
            // they were.
            options = options with
            {
                PublishCube = false,
                ProcessCubeOffline = false,
                BackupCube = false,
                ProcessCube = false,
            };
        }

        // When set, the model's stored parallel settings replace the values from the configuration
        // before capping.
        var inheritParallelSettings = workItem.ProcessConfiguration.InheritParallelSettingsFromModel;
        
        // Example: if the configuration asks for 8 result threads and maxResultThreads is 4, the
        // result is 4. With a maximum of 0 it stays 8.
        return options with
        {
            MaxParallelMaterializeResult =
                LimitToMaxThreadSetting(
                    inheritParallelSettings
                        ? modelResource.Data.ProcessOptions.MaxParallelMaterializeResult
                        : options.MaxParallelMaterializeResult,
                    maxResultThreads.Value),
            MaxParallelMaterializeSource =
                LimitToMaxThreadSetting(
                    inheritParallelSettings
                        ? modelResource.Data.ProcessOptions.MaxParallelMaterializeSource
                        : options.MaxParallelMaterializeSource,
                    maxSourceThreads.Value)
        };
    }

    /// <summary>
    /// Limits the number of threads to the configured maximum; a maximum of zero means no limit.
    /// </summary>
    private static int LimitToMaxThreadSetting(int value, int maxThreads)
        => maxThreads == 0 ? value : Math.Min(value, maxThreads);

    // Chooses which resource the warehouse-only judge looks at, then delegates the decision to it.
    private bool IsWarehouseOnly(
        ProcessConfiguration processConfiguration,
        IModelResource modelResource,
        Maybe<IModelResourceBase> publishedModel
    )
    {
        // Without publishing, the run uses the published model, so that model is judged; the
        // working model is used only when nothing is published. With publishing, the working model
        // is judged.
        var resourceBase = !processConfiguration.ShouldPublish
            ? publishedModel.Or(modelResource)
            : modelResource;

        return warehouseOnlyModelJudge.IsWarehouseOnly(resourceBase);
    }

    // Copies each serialized field one to one into ProcessOptions. Raw id and company values are
    // wrapped into their typed forms and materialized as arrays, so later enumeration does not
    // re-run the projections.
    private static ProcessConfiguration CreateFromSerializedProcessConfiguration(
        XmlSerializableProcessConfiguration processConfiguration
    )
        => new(
            publishWarehouse: processConfiguration.PublishWarehouse,
            publishCube: processConfiguration.PublishCube,
            processWarehouse: processConfiguration.ProcessWarehouse,
            migrateSourceData: processConfiguration.MigrateSourceData,
            skipPreviouslyMigratedPipelines: processConfiguration.SkipPreviouslyMigratedPipelines,
            materializeResult: processConfiguration.MaterializeResult,
            excludeDependencies: processConfiguration.ExcludeDependencies,
            processCube: processConfiguration.ProcessCube,
            processCubeOffline: processConfiguration.ProcessCubeOffline,
            backupCube: processConfiguration.BackupCube,
            processDataLoadType: processConfiguration.ProcessDataLoadType,
            maxParallelMaterializeResult: processConfiguration.MaxParallelMaterializeResult,
            maxParallelMaterializeSource: processConfiguration.MaxParallelMaterializeSource,
            selectedPipelines:
            processConfiguration.SelectedPipelineIds.Select(id => new DomainObjectId(id)).ToArray(),
            allPipelinesSelected: processConfiguration.AllPipelinesSelected,
            selectedDataScripts: processConfiguration.SelectedDataScriptIds
                .Select(id => new ProcessScriptId(id)).ToArray(),
            allDataScriptsSelected: processConfiguration.AllDataScriptsSelected,
            selectedDataSources: processConfiguration.SelectedDataSourceIds
                .Select(id => new DomainObjectId(id)).ToArray(),
            allDataSourcesSelected: processConfiguration.AllDataSourcesSelected,
            selectedCompanies: processConfiguration.SelectedCompanies.Select(c => new CompanyValue(c)).ToArray(),
            allCompaniesSelected: processConfiguration.AllCompaniesSelected,
            runWarehouseMaintenance: processConfiguration.RunWarehouseMaintenance,
            reorganize: processConfiguration.Reorganize);
}
