using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
///  Provides an interface to retrieve the REST result tables IDs of tables loaded into the Pipeline Data Warehouse.
/// </summary>
public interface IPipelineRestTableIdsProvider
{
    /// <summary>
    /// Returns the REST result table ids grouped by domain object, so each object can have several
    /// or none.
    /// </summary>
    ILookup<DomainObjectId, RestResultTableId> GetRestTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
}
