/*
 * A job that exposes a WarehouseException on top of the IJob contract.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Warehouse;

    public interface IDropHistoryTableJob : IJob
    {
        WarehouseException WarehouseException { get; }
    }
}
