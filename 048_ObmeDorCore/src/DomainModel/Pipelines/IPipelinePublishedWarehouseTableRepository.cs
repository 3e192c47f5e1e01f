/*
 * Contract to read the published warehouse table's ID, which can be cancelled, and to set it.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IPipelinePublishedWarehouseTableRepository
{
    NamedTableId RetrievePublishedTableId(CancellationToken cancellationToken);
    void SetPublishedTableId(ITableId tableId);
}
