/*
 * Creates a loader primary key detection job for a read-only model, given key detection options
 * and a warehouse operation context.
 */
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILoaderPrimaryKeyDetectionJobFactory
{
    ILoaderPrimaryKeyDetectionJob CreateJob(IReadOnlyModel model, KeyDetectionOptions options, IWarehouseOperationContext warehouseOperationContext);
}
