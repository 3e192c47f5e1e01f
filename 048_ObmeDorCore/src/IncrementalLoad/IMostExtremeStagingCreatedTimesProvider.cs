/*
 * Finds the minimum and maximum created times for a pipeline's staging data as a sequence of
 * pairs, with a flag saying whether they were combined by global operation group.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IMostExtremeStagingCreatedTimesProvider
    {
        (IEnumerable<(WarehouseTimeStamp MinCreatedTime, WarehouseTimeStamp MaxCreatedTime)> mostExtremeTimes, bool combinedByGlobalOperationGroup)
            MostExtremeStagingCreatedTimes(IPipeline pipeline,
                                           CancellationToken cancellationToken);
    }
}
