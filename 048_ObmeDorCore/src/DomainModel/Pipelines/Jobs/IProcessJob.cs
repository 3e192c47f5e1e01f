/*
 * A processing job that exposes nine sub-jobs as read-only properties, so callers can inspect each
 * sub-job's result separately. The sub-jobs cover relationship cleanup and materialization,
 * timestamp setup, bootstrapped warehouse processing, cube processing, reporting calculation sync,
 * picklist loading and warehouse maintenance.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Cube;
    using ObmeDor.Core.Jobs;

    public interface IProcessJob : IJob
    {
        IApplyMaxDopJob ApplyMaxDopJob { get; }
        ICleanWarehouseRelationshipsJob CleanWarehouseRelationshipsJob { get; }

        IInitializeWarehouseTimestampJob InitializeWarehouseTimestampJob { get; }

        IMaterializePipelineRelationshipsJob MaterializePipelineRelationshipsJob { get; }

        IBootstrappingProcessWarehouseJob BootstrappingProcessWarehouseJob { get; }

        IProcessCubeJob CubeJob { get; }

        ISyncReportingCalculationsJob SyncReportingCalculationsJob { get; }

        ILoadPicklistMembersJobGroup LoadPicklistMembersJobGroup { get; }

        IWarehouseMaintenanceJob WarehouseMaintenanceJob { get; }
    }
}
