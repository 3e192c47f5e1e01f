/*
 * Creates a compact-history job for one pipeline, using a period and a warehouse command executor.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Warehouse;

    public interface ICompactHistoryTableJobFactory
    {
        ICompactHistoryTableJob Create(CompactHistoryPeriod period, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor);
    }
}
