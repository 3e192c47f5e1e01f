/*
 * Finishes a solution upgrade by readying an upgraded model for use and optionally starting a
 * refresh and process. PrepareSolutionForUse runs a fixed order: take ownership of the
 * warehouse/cube, upgrade the warehouse, merge refresh pipelines of the folder's additional data
 * sources, and clear any scheduled-processing override, before the PostUpgradeProcedure picks the
 * response. Ownership and warehouse-upgrade failures are logged as warnings and do not stop the
 * remaining steps. When a process is triggered, its task id is carried in the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class SolutionUpgradeCompleter : ISolutionUpgradeCompleter
    {
        private readonly Serilog.ILogger _logger;
        private readonly IResourceRepository _resourceRepository;
        private readonly ITriggersPublishAndProcess _triggersPublishAndProcess;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ISolutionUpgradeScopedActions _solutionUpgradeScopedActions;
        
        public SolutionUpgradeCompleter(Serilog.ILogger logger, IResourceRepository resourceRepository, ITriggersPublishAndProcess triggersPublishAndProcess, IInsecureResourceService insecureResourceService,  ISolutionUpgradeScopedActions solutionUpgradeScopedActions)
        {
            _logger = logger;
            _resourceRepository = resourceRepository;
            _triggersPublishAndProcess = triggersPublishAndProcess;
            _insecureResourceService = insecureResourceService;
            _solutionUpgradeScopedActions = solutionUpgradeScopedActions;
        }
        
        public async Task<ISolutionUpgradeResponse> PrepareSolutionForUse(Folder existingFolder,
            ModelResource model,
            bool hasExistingModelBeenProcessed,
            PostUpgradeProcedure postUpgradeProcedure,
            RestrictAccessLevels restrictAccessLevels)
        {
            // Awaited first, so ownership and the warehouse upgrade are attempted before
            // pipelines, the override or processing are touched.
            await InitializeWarehouse(model);
            
            RefreshPipelinesOfAdditionalDataSources(existingFolder, model);
            
            ClearScheduledProcessOverride(model);
            
            // Example: ProcessOnPublishedModel with hasExistingModelBeenProcessed false skips
            // refresh and process and returns a plain success; with the flag true it behaves like
            // ForceProcess.
            switch (postUpgradeProcedure)
            {
                case PostUpgradeProcedure.ForceProcess:
                    return TriggerRefreshAndProcess(existingFolder, model, restrictAccessLevels);
                case PostUpgradeProcedure.ProcessOnPublishedModel:
                    return hasExistingModelBeenProcessed
                        ? TriggerRefreshAndProcess(existingFolder, model, restrictAccessLevels)
                        : SkipRefreshAndProcess();
                case PostUpgradeProcedure.NoProcess:
                    return NoProcess();
                default:
                    // Reached only for values outside the three handled procedures, such as an
                    // integer cast to the enum.
                    throw new ArgumentOutOfRangeException(nameof(postUpgradeProcedure));
            }
        }
        
        /// <summary>
        /// Saves only when an override was actually set, so unchanged models are not written.
        /// </summary>
        private void ClearScheduledProcessOverride(ModelResource model)
        {
            if (model.DisableScheduledProcessingOverride is not null)
            {
                model.DisableScheduledProcessingOverride = null;
                _resourceRepository.SystemSave(model);
            }
        }

        private void RefreshPipelinesOfAdditionalDataSources(Folder folder, ModelResource modelResource)
        {
            // Only data sources flagged as additional are merged here; the later summary refresh
            // covers all data sources in the folder.
            var datasourceResources = DataSourceResources(folder).Where(ds => ds.IsAdditionalDataSource());
            
            _solutionUpgradeScopedActions.MergeRefreshPipelines(modelResource, datasourceResources);
        }

        private async Task InitializeWarehouse(ModelResource modelResource)
        {
            // Ownership is attempted before the upgrade; its failure is swallowed, so the upgrade
            // still runs.
            TakeOwnership(modelResource);
            await Upgrade(modelResource);
        }

        private void TakeOwnership(ModelResource modelResource)
        {
            _logger.Information("Attempting to take ownership of warehouse/cube");
            try
            {
                _solutionUpgradeScopedActions.TakeOwnership(modelResource);
                _logger.Information("Took ownership of warehouse/cube");
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Failed to take ownership of warehouse/cube");
            }
        }

        private async Task Upgrade(ModelResource modelResource)
        {
            _logger.Information("Attempting to upgrade warehouse");
            try
            {
                // An unsuccessful result and a thrown exception both end in a warning only;
                // PrepareSolutionForUse continues and still reports success.
                var result = await _solutionUpgradeScopedActions.UpgradeWarehouse(modelResource);
                if (result.WasSuccessful)
                {
                    _logger.Information("Warehouse upgrade for {Model} succeeded",
                        modelResource.Name.DefaultCultureValue);
                }
                else
                {
                    _logger.Warning("Warehouse upgrade for {Model} failed: {ErrorMessage}",
                        modelResource.Name.DefaultCultureValue, result.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Warehouse upgrade for {Model} failed", modelResource.Name.DefaultCultureValue);
            }
        }

        private TaskId ProcessModel(ModelResource model)
        {
            _logger.Information("Starting model publish and process");
            return _triggersPublishAndProcess.PublishAndProcess(model);
        }

        private void RefreshDataSourceSummaries(Folder folder, RestrictAccessLevels restrictAccessLevels)
        {
            var dataSourceResources = DataSourceResources(folder);
            _solutionUpgradeScopedActions.RefreshDataSourceSummaries(dataSourceResources, restrictAccessLevels);
        }
        
        /// <summary>
        /// Searches all descendants of the resource, not only direct children, and keeps those that
        /// are DataSourceResource instances.
        /// </summary>
        private IEnumerable<DataSourceResource> DataSourceResources(Resource resource)
        {
            return _insecureResourceService.SearchDescendantResources(resource.Id,
                new ResourceTypeFilter([typeof(DataSourceResource)])).OfType<DataSourceResource>();
        }
        
        private ISolutionUpgradeResponse TriggerRefreshAndProcess(Folder existingFolder, ModelResource model, RestrictAccessLevels restrictAccessLevels)
        {
            // Summaries are refreshed before publish and process is triggered.
            RefreshDataSourceSummaries(existingFolder, restrictAccessLevels);
            var modelProcessingTaskId = ProcessModel(model);
            return new SolutionUpgradeSuccessWithProcessResponse("Successfully upgraded and triggered a process",
                modelProcessingTaskId);
        }

        private ISolutionUpgradeResponse SkipRefreshAndProcess()
        {
            _logger.Information(
                "Model hasn't been processed before (probably unconfigured), skipping refresh and process");
            return new SolutionUpgradeSuccessResponse("Successfully upgraded");
        }
        
        private ISolutionUpgradeResponse NoProcess()
        {
            _logger.Information("Skipping refresh and process");
            return new SolutionUpgradeSuccessResponse("Successfully upgraded");
        }
    }
}
