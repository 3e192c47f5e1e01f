/*
 * Maps pipeline ids to published history table ids, with get, set, delete and a bulk retrieval;
 * only the reads take a cancellation token.
 */
using System.Collections.Generic;
using ObmeDor.Core.Warehouse;
using System.Threading;
using JetBrains.Annotations;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;

public interface IPublishedHistoryTablesRepository
{
    NamedTableId GetTable(DomainObjectId pipelineId, CancellationToken cancellationToken);

    void SetTable(DomainObjectId pipelineId, ITableId table);

    void Delete(DomainObjectId pipelineId);

    [NotNull]
    [ItemNotNull]
    IDictionary<DomainObjectId, NamedTableId> RetrieveAllTableIds(CancellationToken cancellationToken);
}
