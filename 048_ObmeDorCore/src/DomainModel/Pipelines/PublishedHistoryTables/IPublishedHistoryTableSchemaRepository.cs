/*
 * Gets and sets the last materialized schema of a history table id; the getter may return null and
 * is the only call that takes a cancellation token.
 */
using System.Threading;
using JetBrains.Annotations;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;

public interface IPublishedHistoryTableSchemaRepository
{
    [CanBeNull]
    HistoryTableSchema GetLastMaterializedSchema(ITableId historyTableId, CancellationToken cancellationToken);

    void SetLastMaterializedSchema(ITableId historyTableId, HistoryTableSchema historyTableSchema);
}
