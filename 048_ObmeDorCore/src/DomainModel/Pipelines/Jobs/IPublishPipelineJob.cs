/*
 * A pipeline job for publishing that reports a WarehouseException.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Warehouse;

    public interface IPublishPipelineJob : IPipelineJob, IJob
    {
        WarehouseException WarehouseException { get; }
    }
}
