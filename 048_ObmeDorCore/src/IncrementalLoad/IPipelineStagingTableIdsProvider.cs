/*
 * Resolves staging table ids through a warehouse command executor, with cancellation, in several
 * forms: for one pipeline, given as an IPipeline or as its DomainObjectId; for pipelines keyed by
 * id; or, with preview tables included, as an ILookup of named tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPipelineStagingTableIdsProvider
    {
        IReadOnlyCollection<ITableId> GetStagingTableIds(IPipeline pipeline,
                                                         IWarehouseCommandExecutor commandExecutor,
                                                         CancellationToken cancellationToken);

        IReadOnlyCollection<ITableId> GetStagingTableIds(DomainObjectId pipelineId,
                                                         IWarehouseCommandExecutor commandExecutor,
                                                         CancellationToken cancellationToken);

        /// <summary>
        /// The dictionary form maps each pipeline id to a list of table ids; reading a key that is
        /// not present through the indexer throws, unlike ILookup.
        /// </summary>
        IReadOnlyDictionary<DomainObjectId, IReadOnlyList<ITableId>> GetStagingTableIds(IWarehouseCommandExecutor commandExecutor,
                                                                                        CancellationToken cancellationToken);

        /// <summary>
        /// As an ILookup, one id can map to several named tables, including preview tables, and an
        /// unknown id returns an empty sequence.
        /// </summary>
        ILookup<DomainObjectId, NamedTableId> GetPreviewAndStagingTableIds(IWarehouseCommandExecutor commandExecutor,
                                                                           CancellationToken cancellationToken);
    }
}
