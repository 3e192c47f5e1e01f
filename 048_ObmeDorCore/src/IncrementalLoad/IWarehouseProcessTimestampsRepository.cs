/*
 * Records, for each pipeline, either an incremental timestamp with its load type or a full load,
 * and can remove all entries. The factory creates a repository for each executor.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehouseProcessTimestampsRepository
    {
        void SetIncrementalTimestamp(IPipeline pipeline, IncrementalLoadType incrementalLoadType, WarehouseTimeStamp timestamp);
        void SetFullLoad(IPipeline pipeline);
        void RemoveAll();
    }

    public interface IWarehouseProcessTimestampsRepositoryFactory
    {
        IWarehouseProcessTimestampsRepository Create(IWarehouseCommandExecutor executor);
    }
}
