/*
 * The warehouse counterpart of the staging provider: it returns one min/max created-time pair
 * wrapped in Maybe rather than a sequence, plus the same combinedByGlobalOperationGroup flag.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IMostExtremeWarehouseCreatedTimeProvider
    {
        (Maybe<(WarehouseTimeStamp MinCreatedTime, WarehouseTimeStamp MaxCreatedTime)> mostExtremeTimes, bool combinedByGlobalOperationGroup)
            MostExtremeWarehouseCreatedTimes(IPipeline pipeline,
                                             CancellationToken cancellationToken);
    }
}
