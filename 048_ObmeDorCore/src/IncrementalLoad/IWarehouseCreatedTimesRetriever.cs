/*
 * Fetches WarehouseCreatedTimestamps for a list of pipelines in one call and returns them keyed by
 * the IPipeline instance.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehouseCreatedTimesRetriever
    {
        IReadOnlyDictionary<IPipeline, WarehouseCreatedTimestamps> RetrieveCreatedTimes(
            IReadOnlyList<IPipeline> pipelines,
            ILogger logger, CancellationToken cancellationToken);
    }
}
