using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// Defines a job that processes all processes.
/// </summary>
public class ProcessJob : AggregateJob, IProcessJob
{
    private readonly INotifyCubeUpdated _notifyCubeUpdated;
    private readonly IPublishedModelWarehouseInfoUpdater _publishedModelWarehouseInfoUpdater;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessJob"/> class.
    /// </summary>
    /// <param name="applyMaxDopJob">The child <see cref="IApplyMaxDopJob"/> for the job.</param>
    /// <param name="cleanWarehouseRelationshipsJob">The child <see cref="ICleanWarehouseRelationshipsJob"/> for the job.</param>
    /// <param name="initializeWarehouseTimestampJob">The child <see cref="IInitializeWarehouseTimestampJob"/> for the job.</param>
    /// <param name="processWarehouseJob">The child <see cref="IBootstrappingProcessWarehouseJob"/> for the job.</param> 
    /// <param name="materializePipelineRelationshipsJob">The child <see cref="IMaterializePipelineRelationshipsJob"/> for the job.</param>
    /// <param name="processCubeJob">The child <see cref="ProcessCubeJob"/> for the job.</param>
    /// <param name="syncReportingCalculationsJob">The child <see cref="ISyncReportingCalculationsJob"/> for the job.</param>
    /// <param name="warehouseMaintenanceJob">The child <see cref="IWarehouseMaintenanceJob"/> for the job.</param>
    /// <param name="notifyCubeUpdated">The <see cref="INotifyCubeUpdated"/> that will notify of a cube update.</param>
    /// <param name="publishedModelWarehouseInfoUpdater">The updater for updating the published model.</param>
    /// <param name="loadPicklistMembersJobGroup">The <see cref="ILoadPicklistMembersJobGroup"/> for the job.</param>
    public ProcessJob(IApplyMaxDopJob applyMaxDopJob, ICleanWarehouseRelationshipsJob cleanWarehouseRelationshipsJob, IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob, IBootstrappingProcessWarehouseJob processWarehouseJob, IMaterializePipelineRelationshipsJob materializePipelineRelationshipsJob, IProcessCubeJob processCubeJob, ISyncReportingCalculationsJob syncReportingCalculationsJob, IWarehouseMaintenanceJob warehouseMaintenanceJob, INotifyCubeUpdated notifyCubeUpdated, IPublishedModelWarehouseInfoUpdater publishedModelWarehouseInfoUpdater, ILoadPicklistMembersJobGroup loadPicklistMembersJobGroup)
    {
        _notifyCubeUpdated = notifyCubeUpdated;
        _publishedModelWarehouseInfoUpdater = publishedModelWarehouseInfoUpdater;
        ApplyMaxDopJob = applyMaxDopJob;
        CleanWarehouseRelationshipsJob = cleanWarehouseRelationshipsJob;
        InitializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
        BootstrappingProcessWarehouseJob = processWarehouseJob;
        MaterializePipelineRelationshipsJob = materializePipelineRelationshipsJob;
        CubeJob = processCubeJob;
        SyncReportingCalculationsJob = syncReportingCalculationsJob;
        LoadPicklistMembersJobGroup = loadPicklistMembersJobGroup;
        WarehouseMaintenanceJob = warehouseMaintenanceJob;
    }

    /// <summary>
    /// Gets an <see cref="IApplyMaxDopJob"/> that will apply max DOP to the model.
    /// </summary>
    public IApplyMaxDopJob ApplyMaxDopJob { get; }

    /// <summary>
    /// Gets an <see cref="ICleanWarehouseRelationshipsJob"/> that will clean up warehouse relationships in the warehouse.
    /// </summary>
    public ICleanWarehouseRelationshipsJob CleanWarehouseRelationshipsJob { get; }

    /// <summary>
    /// Gets an <see cref="IInitializeWarehouseTimestampJob"/> that will initialize the warehouse timestamp in the warehouse.
    /// </summary>
    public IInitializeWarehouseTimestampJob InitializeWarehouseTimestampJob { get; }

    /// <summary>
    /// Gets an <see cref="IBootstrappingProcessWarehouseJob"/> that will process any warehouse changes.
    /// </summary>
    public IBootstrappingProcessWarehouseJob BootstrappingProcessWarehouseJob { get; }

    /// <summary>
    /// Gets an <see cref="IMaterializePipelineRelationshipsJob"/> that will materialize custom pipeline relationships in the warehouse.
    /// </summary>
    public IMaterializePipelineRelationshipsJob MaterializePipelineRelationshipsJob { get; }

    /// <summary>
    /// Gets an <see cref="IProcessCubeJob"/> that will process the parent cube.
    /// </summary>
    public IProcessCubeJob CubeJob { get; }

    /// <summary>
    /// Gets an <see cref="ISyncReportingCalculationsJob"/> that will sync reporting calculations in the cube.
    /// </summary>
    public ISyncReportingCalculationsJob SyncReportingCalculationsJob { get; }

    /// <summary>
    /// Gets an <see cref="ILoadPicklistMembersJobGroup"/> that will load picklist members.
    /// </summary>
    public ILoadPicklistMembersJobGroup LoadPicklistMembersJobGroup { get; }

    /// <summary>
    /// Gets an <see cref="IWarehouseMaintenanceJob"/> that will run any warehouse maintenance.
    /// </summary>
    public IWarehouseMaintenanceJob WarehouseMaintenanceJob { get; }

    /// <summary>
    /// Gets the child jobs for the job.
    /// </summary>
    protected override IEnumerable<IJob> Children
    {
        get
        {
            // Every optional child may be null when its option is off, and a null child is simply
            // skipped, so the yielded order is the execution order: max DOP, relationship cleanup,
            // timestamp, warehouse load, relationship materialization, cube, picklists,
            // calculation sync, maintenance.
            if (ApplyMaxDopJob != null)
            {
                yield return ApplyMaxDopJob;
            }

            if (CleanWarehouseRelationshipsJob != null)
            {
                yield return CleanWarehouseRelationshipsJob;
            }

            if (InitializeWarehouseTimestampJob != null)
            {
                yield return InitializeWarehouseTimestampJob;
            }

            if (BootstrappingProcessWarehouseJob != null)
            {
                yield return BootstrappingProcessWarehouseJob;
            }

            if (MaterializePipelineRelationshipsJob != null)
            {
                yield return MaterializePipelineRelationshipsJob;
            }

            if (CubeJob != null)
            {
                yield return CubeJob;
            }

            // The picklist group is not null-checked, unlike the other children, so a group must
            // always be supplied. Its jobs run after the cube job and before the reporting
            // calculation sync.
            foreach (IJob job in LoadPicklistMembersJobGroup.Jobs)
            {
                yield return job;
            }

            if (SyncReportingCalculationsJob != null)
            {
                yield return SyncReportingCalculationsJob;
            }

            if (WarehouseMaintenanceJob != null)
            {
                yield return WarehouseMaintenanceJob;
            }
        }
    }

    /// <summary>
    /// Performs the main job operation.
    /// </summary>
    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // The base aggregate runs the children in the order yielded by Children, and under the
            // Fail behavior a failing child ends the run.
            await base.PerformActionAsync(logger, cancellationToken).ConfigureAwait(false);
        }
        catch (System.Exception) when (BootstrappingProcessWarehouseJob?.ProcessWarehouseJob != null)
        {
            // When the warehouse step was built and anything in the run throws, the published
            // model's warehouse info is refreshed before rethrowing. The Safe call is expected not
            // to throw, so the original exception is what propagates.
            _publishedModelWarehouseInfoUpdater.UpdateWarehouseInfoSafe(logger, cancellationToken);
            // A bare throw keeps the original stack trace, and the cube-updated notification is
            // skipped on this path.
            throw;
        }

        // A warehouse error that was recorded as a result rather than thrown still needs the
        // published warehouse info refreshed.
        if (WarehouseProcessingFailed())
        {
            _publishedModelWarehouseInfoUpdater.UpdateWarehouseInfoSafe(logger, cancellationToken);
        }

        // Notification depends only on which jobs exist, not on whether they succeeded. It is
        // reached after a recorded warehouse error, but never after a thrown exception.
        NotifyCubeUpdatedIfRequired();
    }

    private bool WarehouseProcessingFailed()
    {
        // The job is null when the warehouse is not processed, and the inner job may be null until
        // bootstrapping creates it; in either case this returns false.
        return BootstrappingProcessWarehouseJob?.ProcessWarehouseJob?.Result == JobResult.Error;
    }

    private void NotifyCubeUpdatedIfRequired()
    {
        if (CubeJob != null || SyncReportingCalculationsJob != null)
        {
            _notifyCubeUpdated.Notify();
        }
    }

    /// <summary>
    /// Gets the error behavior for the job.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
}
