/*
 * Assembles the whole publish job of the injected model on every CreateJob call. It builds
 * warehouse cleanup and timestamp jobs, one publish job per pipeline gathered under a parallel
 * wrapper, pre- and post-structure script jobs and the model role jobs, plus the OData and
 * relationship-materialization jobs when the model asks for them. All of these go into one
 * PublishJob, and the activity-logging factory wraps that before it is returned. Every dependency
 * arrives through the constructor and is only read. Optional sub-jobs are passed as null, and
 * where one depends on a model flag, that flag is passed alongside it.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Builds the publish job of the run's model with all its sub-jobs, each call a fresh one; the job
/// is wrapped for the processing log, as ProcessJobFactory wraps its cube job.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IPublishJobFactory) })]
internal class PublishJobFactory : IPublishJobFactory
{
    // The model is read afresh at each CreateJob call; its pipelines, structure scripts, roles
    // provider input and flags decide which sub-jobs exist.
    private readonly IReadOnlyModel _model;
    private readonly ProcessOptions _processOptions;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly CleanupWarehouseJobFactory _cleanupWarehouseJobFactory;
    private readonly ILoaderDataSupplierIdsProvider _loaderDataSupplierIdsProvider;
    private readonly IHasProcessTimestamp _hasProcessTimestamp;
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
    private readonly IPipelineWorker _pipelineWorker;
    // Handed only to PublishPipelinesJob, together with the process options and the per-pipeline
    // jobs.
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;
    private readonly IParallelStructureScriptsJobFactory _parallelStructureScriptsJobFactory;
    // Shared by RestrictModelRolesJob and DropOldModelRolesJob, each of which also gets the roles
    // manager and connection provider.
    private readonly IPublishedModelRolesRepositoryFactory _publishedModelRolesRepositoryFactory;
    private readonly IWarehouseModelRolesManager _warehouseModelRolesManager;
    private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
    private readonly IModelRolesProvider _modelRolesProvider;
    private readonly IODataModelSecurityFactory _oDataModelSecurityFactory;
    private readonly PublishODataModelRolesJobFactory _publishODataModelRolesJobFactory;
    private readonly IPublishODataSchemaJobFactory _publishODataSchemaJobFactory;
    private readonly IWarehousePipelineRelationshipMaterializer _warehousePipelineRelationshipMaterializer;
    private readonly IActivityLoggingJobFactory _activityLoggingJobFactory;

    public PublishJobFactory(IReadOnlyModel model, ProcessOptions processOptions, IWarehouseOperationContext warehouseOperationContext,
        CleanupWarehouseJobFactory cleanupWarehouseJobFactory, ILoaderDataSupplierIdsProvider loaderDataSupplierIdsProvider,
        IHasProcessTimestamp hasProcessTimestamp, ITableIdGeneratorFactory tableIdGeneratorFactory, IPipelineWorker pipelineWorker,
        DegreeOfParallelismSetting degreeOfParallelismSetting, IParallelStructureScriptsJobFactory parallelStructureScriptsJobFactory,
        IPublishedModelRolesRepositoryFactory publishedModelRolesRepositoryFactory, IWarehouseModelRolesManager warehouseModelRolesManager,
        IWarehouseConnectionProvider warehouseConnectionProvider, IModelRolesProvider modelRolesProvider,
        IODataModelSecurityFactory oDataModelSecurityFactory, PublishODataModelRolesJobFactory publishODataModelRolesJobFactory,
        IPublishODataSchemaJobFactory publishODataSchemaJobFactory, IWarehousePipelineRelationshipMaterializer warehousePipelineRelationshipMaterializer,
        IActivityLoggingJobFactory activityLoggingJobFactory)
    {
        _model = model;
        _processOptions = processOptions;
        _warehouseOperationContext = warehouseOperationContext;
        _cleanupWarehouseJobFactory = cleanupWarehouseJobFactory;
        _loaderDataSupplierIdsProvider = loaderDataSupplierIdsProvider;
        _hasProcessTimestamp = hasProcessTimestamp;
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _pipelineWorker = pipelineWorker;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
        _parallelStructureScriptsJobFactory = parallelStructureScriptsJobFactory;
        _publishedModelRolesRepositoryFactory = publishedModelRolesRepositoryFactory;
        _warehouseModelRolesManager = warehouseModelRolesManager;
        _warehouseConnectionProvider = warehouseConnectionProvider;
        _modelRolesProvider = modelRolesProvider;
        _oDataModelSecurityFactory = oDataModelSecurityFactory;
        _publishODataModelRolesJobFactory = publishODataModelRolesJobFactory;
        _publishODataSchemaJobFactory = publishODataSchemaJobFactory;
        _warehousePipelineRelationshipMaterializer = warehousePipelineRelationshipMaterializer;
        _activityLoggingJobFactory = activityLoggingJobFactory;
    }

    // Nothing is cached on the factory, so each call returns an independent job tree built from
    // the model's state at that moment.
    public IPublishJob CreateJob()
    {
        var cleanupWarehouseJob = _cleanupWarehouseJobFactory.Create(_model, _warehouseOperationContext, _loaderDataSupplierIdsProvider, _processOptions);
        // CreateForProcess is called once per CreateJob call, and its generator goes only to the
        // timestamp job.
        var initializeWarehouseTimestampJob = new InitializeWarehouseProcessTimestampJob(_warehouseOperationContext, _hasProcessTimestamp, _tableIdGeneratorFactory.CreateForProcess());

        // One PublishPipelineJob per entry of AllPipelines, cast so the list has the element type
        // PublishPipelinesJob takes; an empty model gives an empty list, not null, and ToList
        // creates the jobs once here rather than on each enumeration.
        IReadOnlyList<IPublishPipelineJob> publishPipelineJobs = _model.AllPipelines.Select(p => (IPublishPipelineJob)new PublishPipelineJob(p, _pipelineWorker, _model)).ToList();
        var publishPipelinesJob = new PublishPipelinesJob(publishPipelineJobs, _processOptions, _degreeOfParallelismSetting);

        // Pre-structure scripts run before the structure is updated, post-structure scripts after it.
        var preStructureScriptsJob = _parallelStructureScriptsJobFactory.Create(_model.StructureScripts.Where(s => !s.ShouldRunAfterStructureUpdate).ToList(), JobErrorBehavior.Fail);
        // The two filters are complements, so each script lands in exactly one job: scripts S1
        // (after = false) and S2 (after = true) give pre [S1] and post [S2]. An empty list still
        // yields a job, and both fail on error.
        var postStructureScriptsJob = _parallelStructureScriptsJobFactory.Create(_model.StructureScripts.Where(s => s.ShouldRunAfterStructureUpdate).ToList(), JobErrorBehavior.Fail);

        // Role restriction runs only under schema binding (the view model passes null for it otherwise).
        var restrictModelRolesJob = ModellerCoreSwitch.SchemaBinding.Enabled
            ? new RestrictModelRolesJob(_publishedModelRolesRepositoryFactory, _warehouseModelRolesManager, _warehouseConnectionProvider)
            : null;

        // ModelRoles() is called once, and that one result feeds both the drop job and the
        // per-role jobs.
        var modelRoles = _modelRolesProvider.ModelRoles();
        // The drop job gets every role, disabled ones included, while publish jobs are made only
        // for enabled roles: with A (enabled) and B (disabled), the drop job sees [A, B] and a
        // single PublishModelRoleJob is made, for A.
        var publishModelRolesJob = new PublishModelRolesJob(
            new DropOldModelRolesJob(_publishedModelRolesRepositoryFactory, _warehouseModelRolesManager, _warehouseConnectionProvider, modelRoles),
            modelRoles.Where(r => r.IsEnabled).Select(r => (IPublishModelRoleJob)new PublishModelRoleJob(r, _warehouseModelRolesManager)).ToList());

        // The OData jobs are built only when the model has OData switched on.
        bool oDataEnabled = _model.ODataEnabled;
        // With OData off, all four OData jobs are null, and the same flag is handed to PublishJob
        // as well.
        var restrictODataSqlUserJob = oDataEnabled ? new RestrictODataSqlUserJob(_warehouseOperationContext) : null;
        var publishODataSqlUserJob = oDataEnabled ? new PublishODataSqlUserJob(_warehouseOperationContext, _model) : null;
        var publishODataModelRolesJob = oDataEnabled ? _publishODataModelRolesJobFactory.Create(_oDataModelSecurityFactory, _warehouseOperationContext) : null;
        var publishODataSchemaJob = oDataEnabled ? _publishODataSchemaJobFactory.Create(_warehouseOperationContext) : null;

        // Created only when the model is optimized for warehouse reporting; that flag is also
        // passed to PublishJob.
        var materializeRelationshipsJob = _model.OptimizeForWarehouseReporting
            ? new MaterializePipelineRelationshipsJob(_model, _warehousePipelineRelationshipMaterializer, _warehouseOperationContext)
            : null;

        // Argument order follows the PublishJob constructor; the entries that may be null are the
        // restrict-roles job, the four OData jobs and the materialize job.
        var publishJob = new PublishJob(cleanupWarehouseJob, initializeWarehouseTimestampJob, publishPipelinesJob, preStructureScriptsJob, postStructureScriptsJob,
            restrictModelRolesJob, publishModelRolesJob, restrictODataSqlUserJob, publishODataSqlUserJob, publishODataModelRolesJob, publishODataSchemaJob,
            materializeRelationshipsJob, oDataEnabled, _model.OptimizeForWarehouseReporting);

        // Callers get back whatever CreatePublishModelJob builds around publishJob, never the bare
        // PublishJob.
        return _activityLoggingJobFactory.CreatePublishModelJob(publishJob);
    }
}
