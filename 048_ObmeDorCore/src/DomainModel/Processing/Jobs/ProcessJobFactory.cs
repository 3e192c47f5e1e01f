using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Relational;
using ObmeDor.SqlParser;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// Factory for creating <see cref="IProcessJob"/> instances.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IProcessJobFactory) })]
internal class ProcessJobFactory : IProcessJobFactory
{
    private readonly IReadOnlyModel _model;
    private readonly IHasProcessTimestamp _hasProcessTimestamp;
    private readonly ICubeProcessorFactory _cubeProcessorFactory;
    private readonly IActivityLoggingJobFactory _activityLoggingJobFactory;
    private readonly IReadOnlyList<IPipeline> _selectedPipelines;
    private readonly ProcessOptions _processOptions;
    private readonly IProcessWarehouseJobFactory _processWarehouseJobFactory;
    private readonly ISyncReportingCalculationsJobFactory _syncReportingCalculationsJobFactory;
    private readonly ICleanWarehouseRelationshipsJobFactory _cleanWarehouseRelationshipsJobFactory;
    private readonly IWarehousePipelineRelationshipMaterializer _warehousePipelineRelationshipMaterializer;
    private readonly INotifyCubeUpdated _notifyCubeUpdated;
    private readonly IIsInCloudSetting _isInCloud;
    private readonly WarehouseMaxDop _warehouseMaxDop;
    private readonly IPublishedModelWarehouseInfoUpdater _publishedModelWarehouseInfoUpdater;
    private readonly ILoadPicklistMembersJobGroupFactory _loadPicklistMembersJobGroupFactory;
    private readonly IWarehouseMaintenanceJobFactory _warehouseMaintenanceJobFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessJobFactory"/> class.
    /// </summary>
    /// <param name="model">The <see cref="IReadOnlyModel"/> that the processor instance will work with.</param>
    /// <param name="hasProcessTimestamp">The object that has a process timestamp.</param>
    /// <param name="cubeProcessorFactory">The <see cref="ICubeProcessorFactory"/> that will create <see cref="ICubeProcessor"/> instances.</param>
    /// <param name="activityLoggingJobFactory">The <see cref="IActivityLoggingJobFactory"/> that will move jobs to the processing log.</param>
    /// <param name="processOptions">The process options.</param>
    /// <param name="selectedPipelines">The <see cref="ISelectedPipelines"/> that specifies the pipelines that will be processed.</param>
    /// <param name="processWarehouseJobFactory">The <see cref="IProcessWarehouseJobFactory"/> for creating warehouse jobs.</param>
    /// <param name="syncReportingCalculationsJobFactory">The <see cref="ISyncReportingCalculationsJobFactory"/> for creating reporting calculation jobs.</param>
    /// <param name="cleanWarehouseRelationshipsJobFactory">The <see cref="ICleanWarehouseRelationshipsJobFactory"/> for creating warehouse relationship jobs.</param>
    /// <param name="warehousePipelineRelationshipMaterializer">The <see cref="IWarehousePipelineRelationshipMaterializer"/> for materializing warehouse pipeline relationships.</param>
    /// <param name="notifyCubeUpdated">The <see cref="INotifyCubeUpdated"/> that will notify of a cube update.</param>
    /// <param name="isInCloud">The <see cref="IIsInCloudSetting"/> that specified if the warehouse is hosted in the cloud. </param>
    /// <param name="warehouseMaxDop">The <see cref="WarehouseMaxDop"/> that will be used to apply max DOP to the model.</param>
    /// <param name="publishedModelWarehouseInfoUpdater">The updater for updating the published model.</param>
    /// <param name="loadPicklistMembersJobGroupFactory">The factory for creating load picklist member jobs.</param>
    /// <param name="warehouseMaintenanceJobFactory">The factory that will create warehouse maintenance jobs.</param>
    /// <param name="warehouseOperationContext">The <see cref="IWarehouseOperationContext"/> for executing warehouse commands.</param>
    /// <param name="tableIdGeneratorFactory">The table ID factory.</param>
    public ProcessJobFactory(IReadOnlyModel model, IHasProcessTimestamp hasProcessTimestamp, ICubeProcessorFactory cubeProcessorFactory, IActivityLoggingJobFactory activityLoggingJobFactory, ProcessOptions processOptions, ISelectedPipelines selectedPipelines, IProcessWarehouseJobFactory processWarehouseJobFactory, ISyncReportingCalculationsJobFactory syncReportingCalculationsJobFactory, ICleanWarehouseRelationshipsJobFactory cleanWarehouseRelationshipsJobFactory, IWarehousePipelineRelationshipMaterializer warehousePipelineRelationshipMaterializer, INotifyCubeUpdated notifyCubeUpdated, IIsInCloudSetting isInCloud, WarehouseMaxDop warehouseMaxDop, IPublishedModelWarehouseInfoUpdater publishedModelWarehouseInfoUpdater, ILoadPicklistMembersJobGroupFactory loadPicklistMembersJobGroupFactory, IWarehouseMaintenanceJobFactory warehouseMaintenanceJobFactory, IWarehouseOperationContext warehouseOperationContext, ITableIdGeneratorFactory tableIdGeneratorFactory)
    {
        _model = model;
        _hasProcessTimestamp = hasProcessTimestamp;
        _cubeProcessorFactory = cubeProcessorFactory;
        _activityLoggingJobFactory = activityLoggingJobFactory;
        _processOptions = processOptions;
        _processWarehouseJobFactory = processWarehouseJobFactory;
        _syncReportingCalculationsJobFactory = syncReportingCalculationsJobFactory;
        _cleanWarehouseRelationshipsJobFactory = cleanWarehouseRelationshipsJobFactory;
        _warehousePipelineRelationshipMaterializer = warehousePipelineRelationshipMaterializer;
        _notifyCubeUpdated = notifyCubeUpdated;
        _isInCloud = isInCloud;
        _warehouseMaxDop = warehouseMaxDop;
        _publishedModelWarehouseInfoUpdater = publishedModelWarehouseInfoUpdater;
        _loadPicklistMembersJobGroupFactory = loadPicklistMembersJobGroupFactory;
        _warehouseMaintenanceJobFactory = warehouseMaintenanceJobFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _selectedPipelines = selectedPipelines;
    }

    /// <summary>
    /// Creates the job that processes the model.
    /// </summary>
    public IProcessJob CreateJob()
    {
        // These three warehouse jobs are either all built or all null, keyed on the single
        // ProcessWarehouse option.
        ICleanWarehouseRelationshipsJob cleanWarehouseRelationshipsJob = _processOptions.ProcessWarehouse ? _cleanWarehouseRelationshipsJobFactory.CreateJob(_model, _warehouseOperationContext) : null;
        InitializeWarehouseProcessTimestampJob initializeWarehouseTimestampJob = _processOptions.ProcessWarehouse ? new InitializeWarehouseProcessTimestampJob(_warehouseOperationContext, _hasProcessTimestamp, _tableIdGeneratorFactory.CreateForProcess()) : null;
        BootstrappingProcessWarehouseJob processWarehouseJob = _processOptions.ProcessWarehouse ? new BootstrappingProcessWarehouseJob(_processWarehouseJobFactory) : null;

        // Materialization needs the warehouse to be loaded in the same run, so it also depends on
        // ProcessWarehouse.
        MaterializePipelineRelationshipsJob materializePipelineRelationshipsJob = _processOptions.ProcessWarehouse && _model.OptimizeForWarehouseReporting
            ? new MaterializePipelineRelationshipsJob(_model, _warehousePipelineRelationshipMaterializer, _warehouseOperationContext)
            : null;

        // The max DOP step is tied to cube processing, not warehouse processing, and it also needs
        // the core switch to be enabled.
        ApplyMaxDopJob applyMaxDopJob = CoreSwitch.ApplyMaxDopOnProcessModel.Enabled && _processOptions.ProcessCube ? new ApplyMaxDopJob(_warehouseMaxDop, _warehouseOperationContext.CommandExecutor) : null;

        // With no pipeline that has its dimension or measure group enabled, no cube job is built,
        // even when the options ask for one.
        IProcessCubeJob cubeJob = AnalyticsEnabled() && (_processOptions.ProcessCube || _processOptions.PublishCube) ? CreateProcessCubeJob() : null;
        // The calculation sync only happens on publish, and is never built for the Abcova storage
        // engine.
        ISyncReportingCalculationsJob syncReportingCalculationsJob = AnalyticsEnabled() && _processOptions.PublishCube && _cubeProcessorFactory.StorageEngine != StorageEngine.Abcova ? _syncReportingCalculationsJobFactory.Create() : null;

        // Maintenance needs both the feature switch and the RunWarehouseMaintenance option;
        // Reorganize is passed through unchanged.
        IWarehouseMaintenanceJob warehouseMaintenanceJob = ModellerCoreSwitch.WarehouseMaintenance.Enabled && _processOptions.RunWarehouseMaintenance ? _warehouseMaintenanceJobFactory.CreateWarehouseMaintenanceJob(_warehouseOperationContext, _processOptions.Reorganize) : null;

        return new ProcessJob(applyMaxDopJob, cleanWarehouseRelationshipsJob, initializeWarehouseTimestampJob, processWarehouseJob, materializePipelineRelationshipsJob, cubeJob, syncReportingCalculationsJob, warehouseMaintenanceJob, _notifyCubeUpdated, _publishedModelWarehouseInfoUpdater, _loadPicklistMembersJobGroupFactory.Create(true));
    }

    private IProcessCubeJob CreateProcessCubeJob()
    {
        // The cube job is wrapped so that its activity is recorded in the processing log.
        return _activityLoggingJobFactory.CreateProcessCubeJob(
            new ProcessCubeJob(
                CubeProcessOptions.FromProcessOptions(_processOptions),
                _cubeProcessorFactory,
                _selectedPipelines,
                _isInCloud
            )
        );
    }

    private bool AnalyticsEnabled()
    {
        // Any evaluates the pipelines again on each call, and CreateJob calls this up to twice. An
        // empty model gives false.
        return _model.AllPipelines.Any(p => p.Analytics.DimensionEnabled || p.Analytics.MeasureGroupEnabled);
    }
}
