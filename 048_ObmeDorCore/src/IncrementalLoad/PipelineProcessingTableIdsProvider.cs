/*
 * Merges staging and warehouse incremental table ids into one lookup keyed by domain object id.
 * Each call creates both repositories from the given command executor. It flattens each
 * repository's per-key table collections into (id, table) pairs and concatenates the two streams.
 * Tables from both sources that share an id end up in the same group.
 */
using System;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad;

[SingleInstance(As = new[] {typeof(IPipelineProcessingTableIdsProvider)})]
public class PipelineProcessingTableIdsProvider : IPipelineProcessingTableIdsProvider
{
    private readonly IPublishedStagingIncrementalTablesRepositoryFactory _publishedStagingIncrementalTablesRepositoryFactory;
    private readonly IPublishedWarehouseIncrementalTablesRepositoryFactory _publishedWarehouseIncrementalTablesRepositoryFactory;

    public PipelineProcessingTableIdsProvider(
        IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory,
        IPublishedWarehouseIncrementalTablesRepositoryFactory publishedWarehouseIncrementalTablesRepositoryFactory)
    {
        _publishedStagingIncrementalTablesRepositoryFactory = publishedStagingIncrementalTablesRepositoryFactory;
        _publishedWarehouseIncrementalTablesRepositoryFactory = publishedWarehouseIncrementalTablesRepositoryFactory;
    }

    public ILookup<DomainObjectId, NamedTableId>  GetProcessingTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        IPublishedStagingIncrementalTablesRepository stagingRepo = _publishedStagingIncrementalTablesRepositoryFactory.Create(commandExecutor);
        IPublishedWarehouseIncrementalTablesRepository  warehouseRepo = _publishedWarehouseIncrementalTablesRepositoryFactory.Create(commandExecutor);

    // Staging keys are composite, and only their PipelineId is kept. Two staging keys with the
    // same PipelineId but different other parts collapse into one group.
    var stagingTableIds = stagingRepo
        .RetrieveAllTableIds(cancellationToken)
        .SelectMany(kv => kv.Value.Select(v => new ValueTuple<DomainObjectId, NamedTableId>(kv.Key.PipelineId, v)));
        // Warehouse keys are used unchanged as the grouping id.
        var warehouseTableIds = warehouseRepo
            .RetrieveAllTableIds(cancellationToken)
            .SelectMany(kv => kv.Value.Select(v => new ValueTuple<DomainObjectId, NamedTableId>(kv.Key, v)));
        // Within a group, ToLookup keeps source order, so staging tables come before warehouse
        // tables. Identical pairs are kept as repeated entries, not deduplicated.
        return stagingTableIds.Concat(warehouseTableIds).ToLookup(t => t.Item1, t => t.Item2);
    }
}
