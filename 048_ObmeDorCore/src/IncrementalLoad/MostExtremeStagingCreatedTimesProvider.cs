/*
 * Gathers minimum and maximum created-time pairs across all staging tables of a pipeline. The ids
 * provider lists the tables through the warehouse command executor, and the timestamp retriever
 * reads each table's add-only timestamps. The results are flattened into one sequence, and a flag
 * reports whether every table's result was combined by global operation group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

public class MostExtremeStagingCreatedTimesProvider: IMostExtremeStagingCreatedTimesProvider
{
    private readonly ObmeDor.Core.IncrementalLoad.ITimestampRetriever _timestampRetriever;
    private readonly ObmeDor.Core.IncrementalLoad.IPipelineStagingTableIdsProvider _pipelineStagingTableIdsProvider;
    private readonly IWarehouseCommandExecutor _commandExecutor;
    public MostExtremeStagingCreatedTimesProvider(ObmeDor.Core.IncrementalLoad.ITimestampRetriever timestampRetriever,
        ObmeDor.Core.IncrementalLoad.IPipelineStagingTableIdsProvider pipelineStagingTableIdsProvider,
        IWarehouseCommandExecutor commandExecutor)
    {
        _timestampRetriever = timestampRetriever;
        _pipelineStagingTableIdsProvider = pipelineStagingTableIdsProvider;
        _commandExecutor = commandExecutor;
    }
    
    public (IEnumerable<(WarehouseTimeStamp MinCreatedTime, WarehouseTimeStamp MaxCreatedTime)> mostExtremeTimes, bool combinedByGlobalOperationGroup) MostExtremeStagingCreatedTimes(
        IPipeline pipeline, 
        CancellationToken cancellationToken)
    {
        // ToList runs each retrieval once, so the flag check and flattening below don't query the
        // tables again.
        var r = _pipelineStagingTableIdsProvider.GetStagingTableIds(pipeline, _commandExecutor, cancellationToken)
            .Select(tableId => _timestampRetriever.GetTimestampsFromTable(tableId, ObmeDor.Core.IncrementalLoad.IncrementalLoadTimestampType.AddOnly, cancellationToken))
            .ToList();
        // One table reporting false clears the flag, while no staging tables at all leaves it
        // true.
        if (r.Any(t => !t.Item2))
            return (r.SelectMany(t => t.Item1), false);
        return (r.SelectMany(t => t.Item1), true);
    }
}
