/*
 * A job that reports a WarehouseException and the Day or Month period it compacts by.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Warehouse;

    public interface ICompactHistoryTableJob : IJob
    {
        WarehouseException WarehouseException { get; }
        CompactHistoryPeriod Period { get; }
    }
}
