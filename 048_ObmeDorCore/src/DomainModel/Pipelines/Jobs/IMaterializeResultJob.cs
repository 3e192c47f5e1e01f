/*
 * A pipeline job that reports a WarehouseException and the MaterializeResultInfo of its result.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing.Jobs;
    using Warehouse;

    public interface IMaterializeResultJob : IPipelineJob, IJob
    {
        WarehouseException WarehouseException { get; }

        MaterializeResultInfo MaterializeInfo { get; }
    }
}
