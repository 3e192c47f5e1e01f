/*
 * A pipeline job tied to one step, exposing that step and a WarehouseException.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Steps;
    using Warehouse;

    public interface IMaterializeStepJob : IPipelineJob, IJob
    {
        IStep Step { get; }
        WarehouseException WarehouseException { get; }
    }
}
