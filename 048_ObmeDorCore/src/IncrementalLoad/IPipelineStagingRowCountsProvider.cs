/*
 * Counts combined staging rows through a warehouse command executor, either for one pipeline or as
 * a dictionary keyed by pipeline id. Counts are nullable longs, so a null count stays distinct
 * from a pipeline that has zero rows.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPipelineStagingRowCountsProvider
    {
        long? CombinedStagingRowCountSafe(IPipeline pipeline,
                                          IWarehouseCommandExecutor commandExecutor,
                                          CancellationToken cancellationToken);

        IReadOnlyDictionary<DomainObjectId, long?> CombinedStagingRowCountsSafe(IWarehouseCommandExecutor commandExecutor,
                                                                                CancellationToken cancellationToken);
    }
}
