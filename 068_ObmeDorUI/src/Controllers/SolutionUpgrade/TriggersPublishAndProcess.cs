using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Security;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Queues a publish and process of an upgraded solution's model (ITriggersPublishAndProcess, written from
    /// SolutionUpgradeCompleter and ModelPublishController): a work item publishing and processing the whole model (the
    /// warehouse and the cube, every pipeline, script, data source and company, a full load, the model's parallel
    /// settings: the configuration the copilot's whole-model process builds), run as the system user (as the deployment
    /// runs) and marked as started by a solution upgrade; its task id is returned so the caller can follow it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITriggersPublishAndProcess) })]
    public class TriggersPublishAndProcess : ITriggersPublishAndProcess
    {
        private readonly IModelProcessWorkItemFactory _workItemFactory;
        private readonly IModelProcessEnqueuer _enqueuer;

        public TriggersPublishAndProcess(IModelProcessWorkItemFactory workItemFactory, IModelProcessEnqueuer enqueuer)
        {
            _workItemFactory = workItemFactory;
            _enqueuer = enqueuer;
        }

        public TaskId PublishAndProcess(ModelResource modelResource)
        {
            var processOptions = modelResource.Data.ProcessOptions;
            var configuration = new ModelProcessConfiguration(
                PublishWarehouse: true,
                PublishCube: true,
                ProcessWarehouse: true,
                MigrateSourceData: true,
                SkipPreviouslyMigratedPipelines: false,
                MaterializeResult: true,
                ExcludeDependencies: false,
                ProcessCube: true,
                ProcessCubeOffline: false,
                BackupCube: false,
                ProcessDataLoadType: ProcessDataLoadType.FullRefresh,
                MaxParallelMaterializeResult: processOptions.MaxParallelMaterializeResult,
                MaxParallelMaterializeSource: processOptions.MaxParallelMaterializeSource,
                SelectedPipelineIds: [],
                AllPipelinesSelected: true,
                SelectedDataScriptIds: [],
                AllDataScriptsSelected: true,
                SelectedDataSourceIds: [],
                AllDataSourcesSelected: true,
                SelectedCompanies: [],
                AllCompaniesSelected: true,
                RunWarehouseMaintenance: false,
                Reorganize: false);
            var workItem = _workItemFactory.CreateModelProcessWorkItem(modelResource.Id, configuration, InternalUsers.SystemUser, TriggerInfo.SolutionUpgrade(null));
            _enqueuer.Enqueue(workItem, modelResource.Name.DefaultCultureValue);
            return workItem.TaskId;
        }
    }
}
