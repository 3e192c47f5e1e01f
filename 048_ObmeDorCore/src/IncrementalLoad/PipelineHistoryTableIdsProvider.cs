/*
 * Builds a lookup from domain object ids to published history table ids. Each call creates a fresh
 * repository from the supplied command executor. The injected factory is the only state held, so
 * the single shared instance carries nothing between calls.
 */
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad;

[SingleInstance(As = new[] {typeof(IPipelineHistoryTableIdsProvider)})]
internal class PipelineHistoryTableIdsProvider : IPipelineHistoryTableIdsProvider
{
    private readonly IPublishedHistoryTablesRepositoryFactory _publishedHistoryTablesRepositoryFactory;

    public PipelineHistoryTableIdsProvider(
        IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory)
    {
        _publishedHistoryTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
    }

    // Each key-value pair becomes one lookup entry, and a key with no tables returns an empty
    // sequence rather than throwing.
    public ILookup<DomainObjectId, NamedTableId> GetHistoryTableIds(IWarehouseCommandExecutor commandExecutor, 
        CancellationToken cancellationToken) => 
        _publishedHistoryTablesRepositoryFactory
            .Create(commandExecutor)
            .RetrieveAllTableIds(cancellationToken)
            .ToLookup(kv => kv.Key, kv => kv.Value);
}
