/*
 * Looks up the table ids published for pipelines through a repository created from the given
 * command executor on every call. Callers can ask for one pipeline's staging ids, for all staging
 * ids grouped by pipeline id, or for all preview and staging ids as a lookup. The row-count
 * provider uses the grouped and single-pipeline forms to choose which tables to count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
  [SingleInstance(As = new[] { typeof(IPipelineStagingTableIdsProvider) })]
  internal class PipelineStagingTableIdsProvider : IPipelineStagingTableIdsProvider
  {
    public PipelineStagingTableIdsProvider(IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory)
    {
      _publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
    }

    public IReadOnlyCollection<ITableId> GetStagingTableIds(IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
      // Only the pipeline's Id is used.
      return GetStagingTableIds(pipeline.Id, commandExecutor, cancellationToken);
    }

    public IReadOnlyCollection<ITableId> GetStagingTableIds(DomainObjectId pipelineId, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
      // The repository returns wrapped ids, and Value unwraps them. ToArray runs the query before
      // the method returns.
      return _publishedStagingTablesRepositoryFactory.Create(commandExecutor).RetrieveAllStagingTableIds(pipelineId, cancellationToken).Select(id => id.Value).ToArray();
    }

    public IReadOnlyDictionary<DomainObjectId, IReadOnlyList<ITableId>> GetStagingTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
      // Grouping records by the PipelineId in their key merges all tables of one pipeline into one
      // list. A pipeline with no records gets no dictionary entry.
      return _publishedStagingTablesRepositoryFactory.Create(commandExecutor)
                                                     .RetrieveAllStagingTableIds(cancellationToken)
                                                     .GroupBy(r => r.Key.PipelineId)
                                                     .ToDictionary(g => g.Key, g => (IReadOnlyList<ITableId>)g.Values().ToReadOnlyList<ITableId>());
    }

    public ILookup<DomainObjectId, NamedTableId> GetPreviewAndStagingTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
      // Each repository entry maps a key to several named table ids. These are flattened into
      // pipeline-id and table-id pairs and then regrouped, so entries that share a pipeline id end
      // up under one lookup key. Looking up an absent key on an ILookup gives an empty sequence.
      return _publishedStagingTablesRepositoryFactory.Create(commandExecutor)
                                                     .RetrieveAllTableIds(cancellationToken)
                                                     .SelectMany(kv => kv.Value.Select(v => (kv.Key.PipelineId, v)))
                                                     .ToLookup(
                                                               v => v.PipelineId,
                                                               v => v.v);
    }

    private readonly IPublishedStagingTablesRepositoryFactory _publishedStagingTablesRepositoryFactory;
  }
}
